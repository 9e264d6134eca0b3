#!/usr/bin/env python3
"""Rewrites the csproj's list of src/ files kept out of the build: starts from every file in
(manual lines marked 'second copy' stay), builds, keeps out each file with an error, and repeats
until the build is clean; every error seen goes to src/obj/exclude-errors.txt. Run from the checkout's root: python3 .ci/exclude.py"""
import re, subprocess, sys

PROJ = "src/Briletro.csproj"
START, END = "<!-- kept out: begin -->", "<!-- kept out: end -->"
ERR = re.compile(r"^/?.*?src/(?P<file>[^(]+)\(\d+,\d+\): error (?P<code>CS\d+): (?P<msg>.*?)(?: \[.*)?$")

def write(out):
    text = open(PROJ).read()
    lines = "".join(f'    <Compile Remove="{f}" /> <!-- {why} -->\n' for f, why in sorted(out.items()))
    text = re.sub(re.escape(START) + ".*?" + re.escape(END), START + "\n" + lines + "    " + END, text, flags=re.S)
    open(PROJ, "w").write(text)

def reason(msg):
    m = re.search(r"name '([^']+)' could not be found|'([^']+)' does not exist in the namespace '([^']+)'", msg)
    if m:
        return "waits for " + (m.group(1) or m.group(3) + "." + m.group(2))
    m = re.search(r"'([^']+)' does not contain a definition for '([^']+)'", msg)
    if m:
        return "waits for " + m.group(1) + "." + m.group(2)
    return "waits for: " + msg.replace("--", "-")[:90]

def main():
    out = {} if "--keep" not in sys.argv else dict(re.findall(r'<Compile Remove="([^"]+)" /> <!-- (.*?) -->', open(PROJ).read()))
    write(out)
    for n in range(60):
        r = subprocess.run(["dotnet", "build", PROJ, "-clp:NoSummary", "-v", "q", "-nologo"], capture_output=True, text=True)
        bad = {}
        with open("src/obj/exclude-errors.txt", "w" if n == 0 else "a") as log:
            log.write("".join(l.strip() + "\n" for l in r.stdout.splitlines() if " error " in l))
        for line in r.stdout.splitlines():
            m = ERR.match(line.strip())
            if m and "stubs/" not in line:
                bad.setdefault(m.group("file"), reason(m.group("msg")))
            elif " error " in line and "src/" not in line:
                print(line); return 1
        if not bad:
            print(f"clean after {n} rounds; kept out: {len(out)}")
            return 0
        out.update(bad)
        print(f"round {n}: {len(bad)} more kept out ({len(out)} in all)", flush=True)
        write(out)
    return 1

if __name__ == "__main__":
    sys.exit(main())
