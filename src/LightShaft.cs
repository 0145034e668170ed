/*
 * Builds a flat strip mesh for a light shaft that follows the main light's yaw at a set pitch,
 * with vertex colours fading across its width and along its length. Each shaft builds its mesh in
 * Start and then sets m_init. A shaft whose Start finds every shaft already set combines them all
 * into one static batch.
 */
using UnityEngine;

public class LightShaft : MonoBehaviour
{
	private bool m_init = false;
	
	public float m_verticalAngle = 0.0f;
	public float m_length = 30;
	public float m_width = 7;
	
	public Color m_colour = Color.white;
	public bool m_colourFromLight = true;
	public float m_intensity = 1.0f;
	
	void Start()
	{
		// When disabled, no mesh is built and m_init stays false.
		if (!PlatformSettings.EnableLightShafts)
		{
			return;
		}
		
		Color colour = m_colour;
		float verticalAngle = m_verticalAngle;
		float horizontalAngle = 0;
		float spin = 0;
		GameObject goLight = GameObject.FindGameObjectWithTag("MainLight");
		if (goLight != null)
		{
			horizontalAngle = goLight.transform.rotation.eulerAngles.y;
			if (m_colourFromLight)
			{
				Light l = goLight.GetComponent<Light>();
				if (l != null)
				{
					colour = l.color;
					// The light's colour is scaled by its intensity here, and by m_intensity
					// below.
					colour.r *= l.intensity;
					colour.g *= l.intensity;
					colour.b *= l.intensity;
				}
			}
		}
		
		// Compute direction
		Vector3 dir = Quaternion.Euler(verticalAngle, horizontalAngle, spin) * Vector3.forward;
		
		// Compute normal
		Vector3 norm = Vector3.Cross(Vector3.up, dir).normalized;
		// norm is horizontal and perpendicular to dir, so vertices spread sideways over m_width
		// and forward over m_length.
		norm = -norm;
		
		colour.r *= m_intensity;
		colour.g *= m_intensity;
		colour.b *= m_intensity;
		
		Mesh mesh = new Mesh();
		
		int divDir = 8;
		int divWid = 6;
		// x runs across the width in divDir+1 = 9 columns and z runs along the length in divWid+1
		// = 7 rows. That makes 63 vertices and 8*6*2*3 = 288 triangle indices.
		int vertCount = (divDir + 1) * (divWid + 1);
		int triCount = divDir * divWid * 2 * 3;
		
		int numGradsV = 2;
		
		// Verts
		Vector3[] vertices = new Vector3[vertCount];
		Color[] colours = new Color[vertCount];
		float ngVoffset = 0.17322835f;
		float ngVbreak = (float)numGradsV / (float)divWid;
		float spreadWidth = 3.5f;
		float spreadLength = 4.0f;
		float spreadLength2 = 3.0f;
		
		int vcount = 0;
		for (int z = 0; z < divWid + 1; ++z)
		{
			float zp = (float)z / (float)divWid;
			if (zp < ngVbreak)
			{
				// The first numGradsV rows are squeezed into 0..ngVoffset and the rest are
				// stretched over the remainder. For example, z=1 gives 0.167/0.333*0.173 ≈ 0.087,
				// and z=3 gives 0.25*0.827+0.173 ≈ 0.380.
				zp = zp / ngVbreak * ngVoffset;
			}
			else
			{
				zp = (zp - ngVbreak) / (1.0f - ngVbreak) * (1.0f - ngVoffset) + ngVoffset;
			}
			
			float intensityLength;
			// Brightness peaks at 1 where zp equals ngVoffset. Before that it rises as
			// 2.718^(-4(1-t)^2), and after it falls as 2.718^(-3t^2).
			if (zp > ngVoffset)
			{
				intensityLength = (zp - ngVoffset) / (1.0f - ngVoffset);
				intensityLength = Mathf.Pow(2.718f, -spreadLength2 * (intensityLength * intensityLength));
			}
			else
			{
				intensityLength = zp / ngVoffset;
				intensityLength = Mathf.Pow(2.718f, -spreadLength * ((1.0f - intensityLength) * (1.0f - intensityLength)));
			}
			
			// Round the ends
			if (z == 0 || z == divWid)
			{
				intensityLength = 0.0f;
			}
			
			for (int x = 0; x < divDir + 1; ++x)
			{
				float xp = (float)x / (float)divDir;
				
				float intensityWidth = Mathf.Abs(xp - 0.5f) * 2.0f;
				intensityWidth = Mathf.Pow(2.718f, -spreadWidth * (intensityWidth * intensityWidth));
				
				// Round the ends
				if (x == 0 || x == divDir)
				{
					intensityWidth = 0.0f;
				}
				
				// xp - 0.5 centres the strip, so x runs from -m_width/2 to +m_width/2.
				vertices[vcount] = norm * (m_width * (xp - 0.5f)) + dir * (m_length * zp);
				colours[vcount] = colour * (intensityWidth * intensityLength);
				vcount++;
			}
		}
		mesh.vertices = vertices;
		mesh.colors = colours;
		
		// Tris
		int[] tris = new int[triCount];
		
		int voffsetCur = 0;
		int torg = 0;
		for (int tz = 0; tz < divWid; ++tz)
		{
			for (int tx = 0; tx < divDir; ++tx)
			{
				bool checker = false;
				if (tx >= divDir / 2)
				{
					checker = true;
				}
				if (tz >= numGradsV)
				{
					checker = !checker;
				}
				// The quad's diagonal flips at the centre column and at row numGradsV, so the
				// split mirrors about the centre line and the brightest row.
				if (checker)
				{
					tris[torg++] = voffsetCur + 1;
					tris[torg++] = voffsetCur + 1 + (divDir + 1);
					tris[torg++] = voffsetCur;
					tris[torg++] = voffsetCur;
					tris[torg++] = voffsetCur + 1 + (divDir + 1);
					tris[torg++] = voffsetCur + (divDir + 1);
				}
				else
				{
					tris[torg++] = voffsetCur;
					tris[torg++] = voffsetCur + 1;
					tris[torg++] = voffsetCur + (divDir + 1);
					tris[torg++] = voffsetCur + (divDir + 1);
					tris[torg++] = voffsetCur + 1;
					tris[torg++] = voffsetCur + 1 + (divDir + 1);
				}
				voffsetCur++;
			}
			// Skips the last vertex of each row, which holds divDir+1 vertices but only divDir
			// quads.
			voffsetCur++;
		}
		mesh.triangles = tris;
		
		MeshFilter filt = (MeshFilter)gameObject.AddComponent(typeof(MeshFilter));
		filt.mesh = mesh;
		mesh.RecalculateBounds();
		
		// Static batch all the light shafts together
		m_init = true;
		// m_init is set first so this shaft counts itself; FindObjectsOfType returns only active
		// objects.
		bool bFoundAll = true;
		LightShaft[] lightShafts = FindObjectsOfType(typeof(LightShaft)) as LightShaft[];
		foreach (LightShaft l in lightShafts)
		{
			if (!l.m_init)
			{
				bFoundAll = false;
				break;
			}
		}
		
		
		if (bFoundAll)
		{
			GameObject[] staticBatch = new GameObject[lightShafts.Length];
			for (int i = 0; i < lightShafts.Length; ++i)
			{
				staticBatch[i] = lightShafts[i].gameObject;
			}
			GameObject n = new GameObject("LightShaft Batch Object");
			StaticBatchingUtility.Combine(staticBatch, n);
		}
	}
}
