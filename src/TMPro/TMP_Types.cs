/*
 * Declares the small value records and mode enums used in text layout: link, page, sprite, vertex
 * and tag-attribute records, mesh buffers, and options for overflow, masking, units, render flags
 * and texture mapping.
 */
using UnityEngine;

namespace TMPro {
	public enum Compute_DistanceTransform_EventTypes {
		Processing = 0,
		Completed = 1,
	}

	public enum MaskingOffsetMode {
		Percentage = 0,
		Pixel = 1,
	}

	public enum MaskingTypes {
		MaskOff = 0,
		MaskHard = 1,
		MaskSoft = 2,
	}

	public enum TMP_CharacterType {
		Character = 0,
		Sprite = 1,
	}

	public struct TMP_LinkInfo {
		public int hashCode;
		public int firstCharacterIndex;
		public int lastCharacterIndex;
		public int characterCount;
	}

	/// <summary>
	/// Copying this struct copies only the array references, so both copies share and modify the
	/// same vertex buffers.
	/// </summary>
	public struct TMP_MeshInfo {
		public Vector3[] vertices;
		public Vector2[] uv0s;
		public Vector2[] uv2s;
		public Color32[] vertexColors;
		public Vector3[] normals;
		public Vector4[] tangents;
		public UIVertex[] uiVertices;
		public UIVertex[][] meshArrays;
	}

	public struct TMP_PageInfo {
		public int firstCharacterIndex;
		public int lastCharacterIndex;
		public float ascender;
		public float baseLine;
		public float descender;
	}

	public struct TMP_SpriteInfo {
		public int spriteIndex;
		public int characterIndex;
		public int vertexIndex;
	}

	/// <summary>
	/// One vertex's full attribute set. Color32 stores color as bytes, not floats.
	/// </summary>
	public struct TMP_Vertex {
		public Vector3 position;
		public Vector2 uv;
		public Vector2 uv2;
		public Color32 color;
		public Vector3 normal;
		public Vector4 tangent;
	}

	/// <summary>
	/// The tag spans characters startIndex through startIndex + length - 1.
	/// </summary>
	public struct TagAttribute {
		public int startIndex;
		public int length;
		public int hashCode;
	}

	public enum TagUnits {
		Pixels = 0,
		FontUnits = 1,
		Percentage = 2,
	}

	public enum TextOverflowModes {
		Overflow = 0,
		Ellipsis = 1,
		Masking = 2,
		Truncate = 3,
		ScrollRect = 4,
		Page = 5,
	}

	/// <summary>
	/// These are plain values, not bits: GetPreferredSizes is 2, not a combination of the other
	/// two.
	/// </summary>
	public enum TextRenderFlags {
		Render = 0,
		DontRender = 1,
		GetPreferredSizes = 2,
	}

	public enum TextureMappingOptions {
		Character = 0,
		Line = 1,
		Paragraph = 2,
		MatchAspect = 3,
	}
}
