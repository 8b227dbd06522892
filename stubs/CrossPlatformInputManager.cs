// A small replacement for the standard assets' CrossPlatformInputManager: the axes that the
// on-screen joystick (here, the host) last set.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static float GetAxis(string name)
		{
			return axes.TryGetValue(name, out var value) ? value : 0f;
		}

		public static void SetAxis(string name, float value)
		{
			axes[name] = value;
		}
	}
}
