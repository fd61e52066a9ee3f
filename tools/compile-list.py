#!/usr/bin/env python3
"""Keeps src/MinoVel.csproj's list of first-commit files that do not compile yet.

Run from the project's root: python3 tools/compile-list.py
`dotnet build src/MinoVel.csproj -p:AllFiles=true` shows the errors of all files at once.
It builds src/ with every listed file joined, takes out of the list each file that now compiles,
and keeps in it (or puts back, for a file that never left) those that still fail. A file that has
left the list is never put back: an error in one stops the script, to be mended in place.
"""
import collections, os, re, subprocess, sys

PROJ = "src/MinoVel.csproj"
BEGIN = "  <!-- Files of the first commit that do not compile yet; each leaves the list as soon as it compiles. -->\n  <ItemGroup Condition=\"'$(AllFiles)' != 'true'\">\n"
END = "  </ItemGroup>\n</Project>"
ERR = re.compile(r"^(.*?)\((\d+),(\d+)\): error (CS\d+): (.*?)(?: \[.*\])?$")

def read():
    text = open(PROJ).read()
    head, rest = text.split(BEGIN)
    body = rest[:rest.rindex(END)]
    return head, sorted(re.findall(r'<Compile Remove="([^"]+)"', body))

def write(head, removed):
    lines = "".join(f'    <Compile Remove="{p}" />\n' for p in sorted(removed))
    open(PROJ, "w").write(head + BEGIN + lines + END + "\n")

def build():
    out = subprocess.run(["dotnet", "build", PROJ, "-v", "q", "-clp:NoSummary", "-nologo"],
                         stdout=subprocess.PIPE, stderr=subprocess.STDOUT).stdout.decode("utf-8", "replace")
    errors = collections.defaultdict(list)
    other = []
    src = os.path.abspath("src") + os.sep
    for line in out.splitlines():
        m = ERR.match(line.strip())
        if m:
            path = os.path.abspath(m.group(1).replace("\\", "/"))
            if path.startswith(src) and "/obj/" not in path:
                errors[path[len(src):]].append(f"{m.group(2)}: {m.group(4)} {m.group(5)}")
            else:
                other.append(line.strip())
        elif ": error " in line:
            other.append(line.strip())
    return errors, sorted(set(other))

# Files that stay out of the build for good: another version of a class that is built from another file
# (the README says why for each).
KEEP_OUT = {
    "MinoVel/SymbolizerRulePhaseAddDlg.cs", "MinoVel/SymbolizerRulePhaseAddDlg.Designer.cs",
}

def main():
    head, listed = read()
    listed = set(listed)
    keep_out = KEEP_OUT | set(sys.argv[1:])
    tried = set(listed) - keep_out
    excluded = set(keep_out)
    while True:
        write(head, excluded)
        errors, other = build()
        if other:
            print("errors outside src/ files:\n  " + "\n  ".join(other[:40]))
            write(head, listed)
            sys.exit(1)
        failing = set(errors) & tried - excluded
        joined_errors = {p: e for p, e in errors.items() if p not in tried}
        if not errors:
            break
        if not failing:
            for p, e in sorted(joined_errors.items()):
                print(p); print("  " + "\n  ".join(e[:10]))
            print("files outside the list fail: mend them in place")
            write(head, listed)
            sys.exit(1)
        excluded |= failing
    write(head, excluded)
    print(f"{len(listed - excluded)} files joined, {len(excluded)} still listed")

if __name__ == "__main__":
    main()
