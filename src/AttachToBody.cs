/*
 * Gives skinned meshes under this object the bone array of the body at the transform root at
 * start, so they deform with that body's skeleton.
 */
using UnityEngine;

public class AttachToBody : MonoBehaviour
{
	void Start( )
	{
		int i = 0;
		Transform original_root = transform.root;
		Transform[] nextParentBones = null;
		while ( i < original_root.GetChildCount( ) )
		{
			GameObject go = original_root.GetChild( i ).gameObject;
			if ( go.GetComponent<SkinnedMeshRenderer>( ) != null )
			{
				nextParentBones = go.GetComponent<SkinnedMeshRenderer>( ).bones;
				break;
			}
			i++;
		}

		if ( nextParentBones == null )
		{
			Debug.LogError( "Wrong parent body." );
			return;
		}

        for ( i = 0; i < transform.GetChildCount( ); i++ )
        {
            GameObject go = transform.GetChild( i ).gameObject;
            if ( go.GetComponent<SkinnedMeshRenderer>( ) != null )
            {
                // Every mesh gets the same array, so each mesh's bone order must match the body's.
                go.GetComponent<SkinnedMeshRenderer>( ).bones = nextParentBones;
            }
        }
	}
}
