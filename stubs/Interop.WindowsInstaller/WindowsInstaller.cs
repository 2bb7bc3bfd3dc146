// A stand-in for Interop.WindowsInstaller.dll, the interop library of the Windows Installer COM
// server, which is not in this project (and has no server on Linux). LORVEBEX's Updater.Start
// copies it to the temp folder beside the updater; nothing in this project calls into it, so
// this stand-in is the library alone, with no members.
