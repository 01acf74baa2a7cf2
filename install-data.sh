#!/usr/bin/env bash
# Installs the data files the add-ins read where they look for them (the product's installer did this):
# the machine's application-data folder, which Mono maps to /usr/share.
set -euo pipefail
cd "$(dirname "$0")"
base="/usr/share/MDG Integration for Microsoft Office"
mkdir -p "$base/Visio"
cp -r 005_VisioImport/data/xml "$base/Visio/"
mkdir -p "$base/Languages"
cp 001_EAWordImporter/data/Languages/en.lang "$base/Languages/"
cp -r 001_EAWordImporter/data/UserGuide "$base/"
# The shipped (system) Word profile, encrypted as the code writes profiles.
mkdir -p "$base/Word"
cp -r 001_EAWordImporter/data/Word/Profiles "$base/Word/"
# The help opens its pages with Windows' browser by name: its stand-in goes on the PATH.
install -m 755 stubs/iexplore/iexplore.exe /usr/local/bin/
