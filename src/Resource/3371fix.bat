@echo off
REM Resets the registration status of all installed versions: deletes the registration data they share,
REM EntitlementDataStore.ecml in each %ProgramData%\Intuit\Entitlement Client\v* folder.
for /d %%v in ("%ProgramData%\Intuit\Entitlement Client\v*") do (
    if exist "%%v\EntitlementDataStore.ecml" del /f /q "%%v\EntitlementDataStore.ecml"
)
