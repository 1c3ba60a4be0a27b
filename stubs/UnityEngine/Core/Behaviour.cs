// Stand-in for UnityEngine.Behaviour (Unity engine); written from the game's calls.
using StandIn;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (gameObject != null && !gameObject.template) Host.Refresh(this);
			}
		}

		public bool isActiveAndEnabled => live;
	}
}
