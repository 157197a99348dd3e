namespace BranoTia.SubmarineSlots.Core
{
	/// <summary>
	/// Audio settings: each channel can be switched off and has a volume from 0 to 1.
	/// </summary>
	public class SettingsData
	{
		public bool soundFXOn = true;
		public bool ambientOn = true;
		public bool musicOn = true;
		public float soundFXVolume = 1f;
		public float ambientVolume = 1f;
		public float musicVolume = 1f;
	}
}
