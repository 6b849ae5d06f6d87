@echo off
REM Ends the desktop program's processes that may still run in the background, so that it starts afresh.
REM A process that is not running is no error.
for %%p in (QBW.exe QBW32.exe qbupdate.exe) do taskkill /f /im %%p >nul 2>&1
exit /b 0
