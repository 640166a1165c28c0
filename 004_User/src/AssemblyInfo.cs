using System.Runtime.CompilerServices;

// The menu tree classes are internal: the example and the tests drive them directly.
[assembly: InternalsVisibleTo("Tests")]
[assembly: InternalsVisibleTo("UserExample")]
