/*
 * Pulls this rigidbody toward a target each physics step, draws a three-point line from the
 * animated left hand to the target's root, and after Start's three-second delay adds the measured
 * speed to the shared score.
 */
using UnityEngine;
using System.Collections;

public class FollowRig : MonoBehaviour
{
	public Rigidbody rig;
	public Transform target;
	bool ready;

	public float speed_move;
	public float speed_rotation;
	bool one;

	public LineRenderer line;
	public Vector3[] offsetline;
	public Transform hand;
	public Vector3 last_pos;
	public Vector3 calcul_velocity;
	public float Magnitude;

	IEnumerator Start( )
	{
		rig = GetComponent<Rigidbody>( );
		yield return new WaitForSeconds( 3 );
		ready = true;
	}

	void FixedUpdate( )
	{
		if ( hand == null && GetComponentInChildren<Animator>( ) != null )
		{
			hand = GetComponentInChildren<Animator>( ).GetBoneTransform( HumanBodyBones.LeftHand );
		}

		if ( hand != null )
		{
			line.transform.position = hand.transform.position;
		}

		line.SetPosition( 0, line.transform.position );
		// The middle point sits halfway between the line start and the target root, shifted by
		// offsetline[1], so offsetline needs at least three entries.
		line.SetPosition( 1, Vector3.Lerp( target.transform.root.position, line.transform.position, 0.5f ) + offsetline[1] );
		line.SetPosition( 2, target.transform.root.position + offsetline[ 2 ] );

		if ( !one && easy.me.car != null )
		{
			one = true;
			transform.position = target.transform.position;
			transform.rotation = target.transform.rotation;
		}

		Vector3 final = target.transform.position;
		Vector3 current = final - transform.position;
		// Velocity grows with distance: a 2-unit gap with speed_move 50 and a 0.02 step gives 2
		// units per second.
		rig.velocity = current * speed_move * Time.fixedDeltaTime;

		if ( current.magnitude > 0.5f )
		{
			transform.LookAt( target.root.position );
		}

		calcul_velocity = ( transform.position - last_pos ) / Time.deltaTime;
		Magnitude = calcul_velocity.magnitude;


		if ( ready && Magnitude > 1 )
		{
			easy.me.score += (int)Magnitude;

		}
		last_pos = transform.position;
	}
}
