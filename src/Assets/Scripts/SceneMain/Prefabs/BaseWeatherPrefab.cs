/*
 * Base for weather visuals. Init runs the entity setup, marks the prefab active, then passes the
 * weather to the subclass's InitInner.
 */
using Global;
using Bravator.Core.Domain;
using Bravator.Core.GameData.Enums;
using UnityEngine;

namespace SceneMain.Prefabs
{
	public abstract class BaseWeatherPrefab : EntityPrefab
	{
		public WeatherType WeatherType;

		public void Init(Weather weather)
		{
			base.Init();
			IsActive = true;
			InitInner(weather);
		}

		public abstract void InitInner(Weather weather);

		protected bool IsActive { get; private set; }
	}
}
