@echo off
REM Runs the System File Checker, which scans and repairs corrupted Windows system files.
sfc /scannow
