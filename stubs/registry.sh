#!/usr/bin/env bash
# Stand-in for the Windows registry keys that ShortcutHelp and the wizard's framework check read:
# writes them into Mono's registry on this machine (HKLM in /etc/mono/registry, HKCU in
# ~/.mono/registry), pointing at folders made under the directory given as $1:
#   HKCU ...\explorer\Shell Folders  Programs          -> $1/Programs
#   HKLM ...\explorer\Shell Folders  Common Programs   -> $1/CommonPrograms
#   HKLM SOFTWARE\Microsoft\MSDN\9.0 InstallDir        -> $1/MSDN/ (with an empty dexplore.exe)
#   HKLM SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5  Install = 1
set -eu
base=$(mkdir -p "${1:?usage: registry.sh <folder>}" && cd "$1" && pwd)
mkdir -p "$base/Programs" "$base/CommonPrograms" "$base/MSDN"
: > "$base/MSDN/dexplore.exe"
hklm=/etc/mono/registry/LocalMachine/software/microsoft
hkcu=$HOME/.mono/registry/CurrentUser/software/microsoft
value() { # key folder, value name, type, data
  mkdir -p "$1"
  printf '<values>\n<value name="%s"\ntype="%s">%s</value>\n</values>\n' "$2" "$3" "$4" > "$1/values.xml"
}
value "$hkcu/windows/currentversion/explorer/shell folders" Programs string "$base/Programs"
value "$hklm/windows/currentversion/explorer/shell folders" "Common Programs" string "$base/CommonPrograms"
value "$hklm/msdn/9.0" InstallDir string "$base/MSDN/"
value "$hklm/net framework setup/ndp/v3.5" Install int 1
