/*
 * Gives the particle renderer its own copy of the mesh and keeps its original vertices. Before
 * each render it rotates those vertices to face the current camera, so mesh particles act as
 * billboards.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystemRenderer))]
public class WFX_ParticleMeshBillboard : MonoBehaviour
{
	private Mesh mesh;
	private Vector3[] vertices;
	private Vector3[] rvertices;
	
	void Awake ()
	{
		mesh = (Mesh)Instantiate(GetComponent<ParticleSystemRenderer>().mesh);
		GetComponent<ParticleSystemRenderer>().mesh = mesh;
		
		vertices = new Vector3[mesh.vertices.Length];
		for(int i=0; i<vertices.Length; i++)
		{
			vertices[i] = mesh.vertices[i];
		}
		rvertices = new Vector3[vertices.Length];
	}
	
	void OnWillRenderObject ()
	{
		if(mesh == null || Camera.current == null)
			return;  
			
		Quaternion rotate = Quaternion.LookRotation(Camera.current.transform.forward, Camera.current.transform.up);
		Quaternion inverseParent = Quaternion.Inverse(transform.rotation);

		for(int i=0; i<rvertices.Length; i++)
		{
			rvertices[i] = rotate * vertices[i];
			// Applying the inverse of the object's rotation cancels that rotation out of the
			// camera-facing result.
			rvertices[i] = inverseParent * rvertices[i];
		}
		
		
		mesh.vertices = rvertices;
	}
}
