// Stand-in for the Boo runtime's namespaces, which six scripts import and do not use. Declared empty;
// compiled with the scripts (src/game.csproj), since an empty namespace does not reach another assembly.
namespace Boo.Lang { }
namespace Boo.Lang.Runtime { }
