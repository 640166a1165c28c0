using System.Runtime.CompilerServices;

// The program's switches and the windows' parts are internal: the tests drive them directly.
[assembly: InternalsVisibleTo("Tests")]
