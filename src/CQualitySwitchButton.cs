using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// Switches the graphics quality with the previous and next buttons and shows the current quality's name.
	/// </summary>
	public class CQualitySwitchButton : CSwitchButtonBase
	{
		private void Start()
		{
			UpdateComponent(QualitySettings.GetQualityLevel());
		}

		protected override void RefreshComponent()
		{
			QualitySettings.SetQualityLevel(currentComponentIndex);
		}
	}
}
