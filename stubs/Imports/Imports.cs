// Stand-ins for namespaces that game files only import (a using line with nothing used from it): each
// holds one empty type so the using compiles. DigitalRubyShared (NetworkPlayer), Entities (WallCommon,
// AudioTest), ActionMesh, ArabicSupport and LbmClient (BoardSchemaUtility, AudioTest), Services and
// DeepDreamGames.Localization (SummonerSpecial, StoryModeChapterManager), Systems.Irql.Utilities (WallCommon),
// UnityEngine.Assertions.Must (LeaderboardController), UnityEngine.Rendering (SummonerScript).
namespace DigitalRubyShared { static class DigitalRubySharedImport { } }
namespace Entities { static class EntitiesImport { } }
namespace ActionMesh { static class ActionMeshImport { } }
namespace ArabicSupport { static class ArabicSupportImport { } }
namespace LbmClient { static class LbmClientImport { } }
namespace Services { static class ServicesImport { } }
namespace DeepDreamGames.Localization { static class DeepDreamGamesLocalizationImport { } }
namespace Systems.Irql.Utilities { static class SystemsIrqlUtilitiesImport { } }
namespace UnityEngine.Assertions.Must { static class MustImport { } }
namespace UnityEngine.Rendering { static class RenderingImport { } }
