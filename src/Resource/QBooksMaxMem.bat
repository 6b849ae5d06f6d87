@echo off
REM Allocates more memory: writes InitialCache=4096 and Cache=Unlimited into QBW.ini in each installed
REM version's %ProgramData%\Intuit\QuickBooks* folder, in place of any earlier values, so a second run adds nothing.
for /d %%d in ("%ProgramData%\Intuit\QuickBooks*") do (
    findstr /v /b /c:"InitialCache=" /c:"Cache=" "%%d\QBW.ini" > "%%d\QBW.ini.new" 2>nul
    >> "%%d\QBW.ini.new" echo InitialCache=4096
    >> "%%d\QBW.ini.new" echo Cache=Unlimited
    move /y "%%d\QBW.ini.new" "%%d\QBW.ini" >nul
)
