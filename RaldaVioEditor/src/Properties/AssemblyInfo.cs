using System.Runtime.CompilerServices;

// The example (the host's part) and the tests reach the editor's internal address and coin helpers.
[assembly: InternalsVisibleTo("Example")]
[assembly: InternalsVisibleTo("Tests")]
