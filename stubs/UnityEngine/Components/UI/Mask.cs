// Stand-in for UnityEngine.UI.Mask (Unity engine); written from the game's calls.
// Masking draws nothing here, so the modified material is the base material itself.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Mask : UIBehaviour
	{
		public Material GetModifiedMaterial(Material baseMaterial) => baseMaterial;
	}
}
