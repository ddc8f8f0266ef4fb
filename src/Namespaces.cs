// Namespaces that the game's using directives name and that no type fills yet.

namespace Audio
{
}

namespace Bravator.Core.Caches.Interfaces
{
}

namespace Bravator.Core.Common.Pools
{
}

namespace Bravator.Core.Common.Utils
{
}

namespace Bravator.Core.Common.Vectors
{
}

namespace Bravator.Core.Components
{
}

namespace Bravator.Core.Configuration
{
}

namespace Bravator.Core.Domain.BuildingModels
{
}

namespace Bravator.Core.Domain.Elements
{
}

namespace Bravator.Core.Domain.EventArguments.SpecialSkill
{
}

namespace Bravator.Core.Domain.Events
{
}

namespace Bravator.Core.Domain.Factories
{
}

namespace Bravator.Core.Domain.Handlers
{
}

namespace Bravator.Core.Domain.Health
{
}

namespace Bravator.Core.Domain.InstanceItemLists
{
}

namespace Bravator.Core.Domain.Interfaces.Cards
{
}

namespace Bravator.Core.Domain.Interfaces.Spells
{
}

namespace Bravator.Core.Domain.LevelEditorScope
{
}

namespace Bravator.Core.Domain.Models
{
}

namespace Bravator.Core.Domain.Negotiations.ContractConditions.Delayed
{
}

namespace Bravator.Core.Domain.Normal.Models
{
}

namespace Bravator.Core.Domain.PlayerDecks
{
}

namespace Bravator.Core.Domain.Quests
{
}

namespace Bravator.Core.Domain.RedrawModule
{
}

namespace Bravator.Core.Dtos
{
}

namespace Bravator.Core.Foundation.Exceptions
{
}

namespace Bravator.Core.GameData.Collections.Prefabs
{
}

namespace Bravator.Core.GameData.Data
{
}

namespace Bravator.Core.GameData.Enums.IDs
{
}

namespace Bravator.Core.GameData.Models.SpecialCampaign
{
}

namespace Bravator.Core.GameData.Queries.Results
{
}

namespace Bravator.Core.GameData.Records
{
}

namespace Bravator.Core.GameData.Services.GameDataManager
{
}

namespace Bravator.Core.GameData.Settings
{
}

namespace Bravator.Core.GameData.UiSettings
{
}

namespace Bravator.Core.Gameplay.MissionEntities
{
}

namespace Bravator.Core.Interfaces
{
}

namespace Bravator.Core.Persistence.DbModels
{
}

namespace Bravator.Core.Rms
{
}

namespace Bravator.Core.Services
{
}

namespace Bravator.Helpers
{
}

namespace Bravator.Prototype
{
}

namespace Coffee.UI
{
}

namespace Coffee.UIExtensions
{
}

namespace Common.Extensions
{
}

namespace Core.Camera
{
}

namespace Core.ContentManagers
{
}

namespace Core.ObjectsPrefabs
{
}

namespace GameData
{
}

namespace GameData.Enums
{
}

namespace Hints.Interfaces
{
}

namespace Managers
{
}

namespace Models.GameData
{
}

namespace SVGImporter
{
}

namespace SceneEncyclopedia.Services
{
}

namespace SceneMain.Aspects.Analytic
{
}

namespace SceneMain.Bosses.Brutalkh
{
}

namespace SceneMain.Components.Interfaces
{
}

namespace SceneMain.Controllers
{
}

namespace SceneMain.Destructible
{
}

namespace SceneMain.Domain
{
}

namespace SceneMain.Domain.Interfaces
{
}

namespace SceneMain.Environment
{
}

namespace SceneMain.GUI
{
}

namespace SceneMain.HUD
{
}

namespace SceneMain.HelpersBase
{
}

namespace SceneMain.InputActions.Analyzers
{
}

namespace SceneMain.Kernel
{
}

namespace SceneMain.Layouts
{
}

namespace SceneMain.Managers
{
}

namespace SceneMain.Mb
{
}

namespace SceneMain.Messengers.Observers
{
}

namespace SceneMain.Tutorial
{
}

namespace SceneMain.UI.Panels
{
}

namespace SceneMain.UI.ViewControllers
{
}

namespace SceneMain.UIComponents
{
}

namespace ScriptableObjects
{
}

namespace UI
{
}

namespace UI.Panels
{
}

namespace Utils.Components
{
}

namespace Utils.CustomExceptions
{
}

namespace Utils.Events
{
}

namespace Utils.FileSystem
{
}

namespace _Core.GameLogic.Utils
{
}
