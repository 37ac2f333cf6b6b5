/*
 * Merges the meshes of several MeshFilters into one skinned mesh on this object, with one bone per
 * source filter. Regist concatenates vertices, normals, UVs and triangles, and shifts triangle
 * indices by the vertices already added. It weights each vertex fully to its source's transform,
 * then adds a SkinnedMeshRenderer that draws the result with a single material.
 */
using UnityEngine;

public class MeshMerger : MonoBehaviour {
	
	public MeshFilter[] meshFilters;
	public Material material;
	
	public void Regist( Component[] comps ) {
		
		// comps is used only when the meshFilters array is empty. Every entry must be a
		// MeshFilter, or the cast throws.
		if( meshFilters.Length == 0 ) {
			meshFilters = new MeshFilter[comps.Length];
			int count = 0;
			foreach( Component comp in comps ) {
				meshFilters[count++] = (MeshFilter)comp;
			}
		}
		// set up arrays
		int vCount = 0;
		int nCount = 0;
		int iCount = 0;
		int tCount = 0;
		foreach( MeshFilter MF in meshFilters ){
			vCount += MF.mesh.vertices.Length ;
			nCount += MF.mesh.normals.Length ;
			iCount += MF.mesh.triangles.Length ;
			tCount += MF.mesh.uv.Length ;
			// When no material is set, the first filter's renderer material is taken.
			if( material == null ) {
				material = MF.gameObject.renderer.material;
			}
		} 
		Vector3[] vertices = new Vector3[ vCount ];
		Vector3[] normals = new Vector3[ nCount ];
		Transform[] bones = new Transform[ meshFilters.Length ];
		Matrix4x4[] matrices = new Matrix4x4[ meshFilters.Length ] ;
		BoneWeight[] weights = new BoneWeight[ vCount ];
		int[] triangles = new int[ iCount ] ;
		Vector2[] tex = new Vector2[ tCount ] ;
		
		// combine Meshes, apply transforms
		int vert = 0, norm = 0, ind = 0, uv = 0, MCount = 0;
		
		foreach( MeshFilter MF in meshFilters ) { 
			foreach( int i in MF.mesh.triangles ) {            
				// For example, if the first mesh had 4 vertices, index 0 of the second mesh
				// becomes 4, because vert still holds the first mesh's vertex count at this point.
				triangles[ ind++ ] = i + vert;   
			} 
			bones[ MCount ] = MF.transform;
			// Identity bind poses, with the source transforms as bones, place the local-space
			// vertices where their source objects are. The vertices then follow those objects as
			// they move.
			matrices[ MCount ] = Matrix4x4.identity;

			foreach( Vector3 V in MF.mesh.vertices ) {
				weights[ vert ].weight0 = 1f;
				weights[ vert ].boneIndex0 = MCount;
				vertices[ vert++ ] = V;
			}
			foreach( Vector3 V in MF.mesh.normals ) {
				normals[ norm++ ] = V ;
			}
			foreach( Vector2 V in MF.mesh.uv ) {
				tex[ uv++ ] = V ;
			}
			MCount++;
		} 
		
		// generate mesh
		Mesh M  = new Mesh();
		M.name = gameObject.name;
		M.vertices = vertices;
		M.normals = normals;
		M.boneWeights = weights;
		M.uv = tex;
		M.triangles = triangles;
		M.bindposes = matrices;
		
		// set mesh
		SkinnedMeshRenderer SMR = gameObject.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		
		SMR.sharedMesh = M ;
		SMR.bones = bones;
		renderer.material = material ;

	}
}
