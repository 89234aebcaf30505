/*
 * Every frame, finds the mesh vertex with the largest positive z, logs each new maximum, adds to
 * it a vector built from its x, y and twice its z, then recalculates normals.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class test : MonoBehaviour {

	void Update () {
	    Mesh mesh=GetComponent<MeshFilter>().mesh;
        Vector3[] verts=mesh.vertices;
	    int i = 0;
        int max_index=-1;
        float max_hight=0;
        while(i<verts.Length){
            if(verts[i].z>max_hight)
            {
                max_hight = verts[i].z;
                Debug.Log("index = "+i+"-->maxheight = "+max_hight);
                max_index = i;
            }
		    i++;
	    }
        if(max_index<0)
        {
            return;
        }
        verts[max_index]+=new Vector3(verts[max_index].x,verts[max_index].y,max_hight*2);
        mesh.vertices=verts;
	    mesh.RecalculateNormals();
	}
}
