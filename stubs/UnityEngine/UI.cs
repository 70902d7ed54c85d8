// Stands in for the engine's UI package, its analytics service (prints events, sends nothing) and the social platforms namespace.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI {
	public class CanvasScaler : Behaviour { }

	public class Text : Behaviour {
		public string text = "";
	}

	public class Slider : Behaviour {
		public float value;
	}

	public class RawImage : Behaviour {
		public Texture texture;
		public Color color = Color.white;
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}
}

namespace UnityEngine.Cloud.Analytics {
	public static class UnityAnalytics {
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
			Console.WriteLine("[analytics] " + customEventName + string.Concat(eventData.Select(p => " " + p.Key + "=" + p.Value)));
	}
}

namespace UnityEngine.SocialPlatforms {
	class Empty { }
}
