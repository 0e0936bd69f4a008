using UnityEngine;

/// <summary>
/// The circle is rebuilt in edit mode too, so changes to Radius or NumPoints show in the editor.
/// </summary>
[RequireComponent (typeof(EdgeCollider2D))]
[ExecuteInEditMode]
public class RALTENORCircleEdgeCollider2D : MonoBehaviour
{
	EdgeCollider2D EdgeCollider;
	float CurrentRadius;

	public float Radius = 1;
	public int NumPoints = 32;
	
	// Use this for initialization
	void Start ()
	{
		CreateCircle();
		 
	}
	
	// Update is called once per frame
	void Update ()
	{
		// pointCount is NumPoints+1 after a build, so this test stays true and the circle is
		// rebuilt every frame.
		if(NumPoints != EdgeCollider.pointCount || CurrentRadius != Radius)
		{
			CreateCircle ();
		}
	}
	
	
	void CreateCircle()
	{
		// One extra point repeats the first, closing the loop; NumPoints of 0 divides by zero and
		// gives NaN points.
		Vector2[] points = new Vector2[NumPoints+1];
		
		EdgeCollider = GetComponent<EdgeCollider2D>();
		 
		// Edge Collider doesn't close automatically, so loop around
		for(int i = 0; i <= NumPoints; i++)
		{
			// Sin for x and Cos for y start the circle at the top and go clockwise.
			float angle = ((float)i / (float)NumPoints) * Mathf.PI * 2;
			points[i] = new Vector2(Mathf.Sin (angle), Mathf.Cos (angle)) * Radius;
		}
		
		EdgeCollider.points = points;
		CurrentRadius = Radius;
	}
}
