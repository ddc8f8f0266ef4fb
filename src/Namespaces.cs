// Namespaces that the game's using directives name and that no type fills yet.

namespace Assets.Scripts.SceneMain.Components.AlphaNoiseGenerator
{
}

namespace Assets.Scripts.SceneMain.Components.Animations.DefaultWarrior
{
}

namespace Audio
{
}

namespace Bravator.Core.Caches.Interfaces
{
}

namespace Bravator.Core.Common
{
}

namespace Bravator.Core.Common.Extensions
{
}

namespace Bravator.Core.Common.Helpers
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

namespace Bravator.Core.Constants
{
}

namespace Bravator.Core.Domain.BorealProducts
{
}

namespace Bravator.Core.Domain.Buffs
{
}

namespace Bravator.Core.Domain.BuildingModels
{
}

namespace Bravator.Core.Domain.Buildings.TowerBuilding
{
}

namespace Bravator.Core.Domain.Camps
{
}

namespace Bravator.Core.Domain.Camps.Data
{
}

namespace Bravator.Core.Domain.Cards
{
}

namespace Bravator.Core.Domain.ChainHit
{
}

namespace Bravator.Core.Domain.Contracts
{
}

namespace Bravator.Core.Domain.DamageEffect
{
}

namespace Bravator.Core.Domain.Elements
{
}

namespace Bravator.Core.Domain.Enums
{
}

namespace Bravator.Core.Domain.Environments
{
}

namespace Bravator.Core.Domain.Environments.CampaignScope
{
}

namespace Bravator.Core.Domain.Environments.GlobalScope
{
}

namespace Bravator.Core.Domain.EqualityComparers
{
}

namespace Bravator.Core.Domain.EventArguments
{
}

namespace Bravator.Core.Domain.EventArguments.Campaign
{
}

namespace Bravator.Core.Domain.EventArguments.SpecialSkill
{
}

namespace Bravator.Core.Domain.Events
{
}

namespace Bravator.Core.Domain.Extensions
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

namespace Bravator.Core.Domain.InGameEventParameters
{
}

namespace Bravator.Core.Domain.InstanceItemLists
{
}

namespace Bravator.Core.Domain.Interfaces
{
}

namespace Bravator.Core.Domain.Interfaces.Cards
{
}

namespace Bravator.Core.Domain.Interfaces.Mediators
{
}

namespace Bravator.Core.Domain.Interfaces.Spells
{
}

namespace Bravator.Core.Domain.LevelEditorScope
{
}

namespace Bravator.Core.Domain.Messengers
{
}

namespace Bravator.Core.Domain.Messengers.CampaignConsumers
{
}

namespace Bravator.Core.Domain.Messengers.MissionConsumers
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

namespace Bravator.Core.Domain.Obstacles
{
}

namespace Bravator.Core.Domain.Pathfinding
{
}

namespace Bravator.Core.Domain.Pathfinding.FlowFields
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

namespace Bravator.Core.Domain.Relics
{
}

namespace Bravator.Core.Domain.SelectableCard
{
}

namespace Bravator.Core.Domain.Services
{
}

namespace Bravator.Core.Domain.Shops
{
}

namespace Bravator.Core.Domain.Squads
{
}

namespace Bravator.Core.Domain.Transactions
{
}

namespace Bravator.Core.Domain.Transactions.Cards
{
}

namespace Bravator.Core.Domain.Transactions.Spells
{
}

namespace Bravator.Core.Domain.TutorialEvents
{
}

namespace Bravator.Core.Domain.Units
{
}

namespace Bravator.Core.Domain.Units.BaseBoss
{
}

namespace Bravator.Core.Domain.Units.BerserkGigaBravatorBehavior
{
}

namespace Bravator.Core.Domain.Units.BossBrutalkh
{
}

namespace Bravator.Core.Domain.Units.BossFinal
{
}

namespace Bravator.Core.Domain.Units.BossTrixturgh
{
}

namespace Bravator.Core.Domain.Units.BossWizdomiac
{
}

namespace Bravator.Core.Domain.Units.Caravan
{
}

namespace Bravator.Core.Domain.Units.DefaultBravator
{
}

namespace Bravator.Core.Domain.Units.DefaultWarriorBehaviour
{
}

namespace Bravator.Core.Domain.Units.DemolisherBravatorBehaviour
{
}

namespace Bravator.Core.Domain.Units.GigaBravator
{
}

namespace Bravator.Core.Domain.Units.MedevacBravatorBehaviour
{
}

namespace Bravator.Core.Domain.Units.Monster
{
}

namespace Bravator.Core.Domain.Units.TrojanBravatorBehaviour
{
}

namespace Bravator.Core.Domain.Wonders
{
}

namespace Bravator.Core.Dtos
{
}

namespace Bravator.Core.Environments
{
}

namespace Bravator.Core.Extensions
{
}

namespace Bravator.Core.Foundation.Exceptions
{
}

namespace Bravator.Core.GameData
{
}

namespace Bravator.Core.GameData.Collections.Prefabs
{
}

namespace Bravator.Core.GameData.Data
{
}

namespace Bravator.Core.GameData.Enums
{
}

namespace Bravator.Core.GameData.Enums.IDs
{
}

namespace Bravator.Core.GameData.Interfaces
{
}

namespace Bravator.Core.GameData.Models
{
}

namespace Bravator.Core.GameData.Models.Data
{
}

namespace Bravator.Core.GameData.Models.DescriptionBuilders.Helpers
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

namespace Bravator.Core.Helpers
{
}

namespace Bravator.Core.Interfaces
{
}

namespace Bravator.Core.LocalizationData
{
}

namespace Bravator.Core.Persistence.DbModels
{
}

namespace Bravator.Core.Rms
{
}

namespace Bravator.Core.SaveData
{
}

namespace Bravator.Core.SaveData.Models
{
}

namespace Bravator.Core.SaveData.Models.ContentVersion1
{
}

namespace Bravator.Core.SaveData.Models.ContentVersion10
{
}

namespace Bravator.Core.SaveData.Models.ContentVersion11
{
}

namespace Bravator.Core.SaveData.Models.ContentVersion12
{
}

namespace Bravator.Core.SaveData.Models.ContentVersion5
{
}

namespace Bravator.Core.SaveData.Models.ContentVersion6
{
}

namespace Bravator.Core.Services
{
}

namespace Bravator.Core.Utils
{
}

namespace Bravator.Helpers
{
}

namespace Bravator.Prototype
{
}

namespace Bravator.VisualEffects.SO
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

namespace Constants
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

namespace SceneMain.Enums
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

namespace SceneMain.UI.ViewControllers
{
}

namespace SceneMain.UIComponents
{
}

namespace SceneMain.Utils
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
