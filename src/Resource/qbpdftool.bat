@echo off
REM Restarts the Windows print spooler, through which PDF printing goes.
net stop spooler
net start spooler
