#!/usr/bin/env bash
# Makes a throwaway self-signed RSA certificate for local runs against the CIS stand-in, when it is
# missing: stubs/cert/lanlavio.pfx with the password lanlavio, as App.config names them, and its
# key in stubs/cert/key.pem. The PKCS#12 file uses the old encryption, the one Mono reads. Its serial
# has hex letters and more than 8 digits, as real ones do; the tests check it in the signed requests.
set -euo pipefail
cd "$(dirname "$0")"
[ -f cert/lanlavio.pfx ] && exit 0
mkdir -p cert
openssl req -x509 -newkey rsa:2048 -nodes -set_serial 0x4C616E6C6156696F -days 3650 -subj "/CN=LanlaVio test" \
    -keyout cert/key.pem -out cert/cert.pem 2>/dev/null
openssl pkcs12 -export -in cert/cert.pem -inkey cert/key.pem -out cert/lanlavio.pfx -passout pass:lanlavio \
    -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1
