// Stand-ins for namespaces that game files only import (a using line with nothing used from it): each
// holds one empty type so the using compiles. DigitalRubyShared (NetworkPlayer), ArabicSupport
// (BoardSchemaUtility), UnityEngine.Assertions.Must (LeaderboardController), UnityEngine.Rendering (SummonerScript).
namespace DigitalRubyShared { static class DigitalRubySharedImport { } }
namespace ArabicSupport { static class ArabicSupportImport { } }
namespace UnityEngine.Assertions.Must { static class MustImport { } }
namespace UnityEngine.Rendering { static class RenderingImport { } }
