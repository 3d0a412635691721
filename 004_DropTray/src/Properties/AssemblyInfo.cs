using System.Runtime.CompilerServices;

// The tests under tests/DropTray.Tests drive the program's internal classes.
[assembly: InternalsVisibleTo("DropTray.Tests")]
