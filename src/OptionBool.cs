using UnityEngine;

namespace Primate.Management {
	/// <summary>
	/// An on/off option kept outside any profile (in GameSettings, under the asset's name); off
	/// until set. A new value is written by the next GameSettings.SaveSettings().
	/// </summary>
	public class OptionBool : ScriptableObject {
		public bool Value {
			get { return GameSettings.GetOption(name); }
			set { GameSettings.SetOption(name, value); }
		}
	}
}
