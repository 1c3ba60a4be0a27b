// Stand-in for UnityEngine.UI.Graphic (Unity engine); written from the game's calls.
// Without a material of its own a graphic uses the default UI material, one shared by all.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		static Material defaultMaterial;
		public Color color = Color.white;
		[SerializeField] Material m_Material;

		public Material material
		{
			get => m_Material != null ? m_Material : defaultMaterial ??= new Material { name = "Default UI Material" };
			set => m_Material = value;
		}

		public Material materialForRendering => material;

		public RectTransform rectTransform => transform as RectTransform;
	}
}
