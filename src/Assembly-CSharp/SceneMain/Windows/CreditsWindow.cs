/*
 * Declares an empty window type with no members of its own, so all behavior comes from BaseWindow.
 */
using Bravator.Core.Common.Extensions;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using TMPro;
using UnityEngine;
using Utils.Components;
namespace SceneMain.Windows
{
	public class CreditsWindow : BaseWindow<CreditsWindow>
	{
	}
}
