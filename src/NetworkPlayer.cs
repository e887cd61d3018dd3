using UnityEngine;

public class NetworkPlayer : Photon.MonoBehaviour
{
	/// <summary>
	/// One received snapshot of a remote player's transform and its network timestamp.
	/// </summary>
	struct SyncState
	{
		public double timestamp;
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 scale;
	}
	
	const int STATE_COUNT = 20;
	/// <summary>
	/// Slot 0 is always the newest snapshot; older ones move to higher indices and the twentieth is
	/// dropped.
	/// </summary>
	SyncState[] bufferedStates = new SyncState[STATE_COUNT];
	
	
	/// <summary>
	/// Remote players are shown this many seconds in the past, so there are usually two snapshots
	/// around the playback time.
	/// </summary>
	double rewindTime = 0.15f;
	
	public Behaviour[] unwantedBehaviours;
	public Animator animatorToSync;
	int anim_SpeedHash, anim_RotAngleHash;
	
	void Awake() {
		anim_SpeedHash = Animator.StringToHash("Speed");
		anim_RotAngleHash = Animator.StringToHash("RotationAngle");
	}
	
	void Start()
	{
		if(photonView.isMine)
		{
			// The owner's transform is the source of the stream; only remote copies run this
			// script.
			enabled = false; //turn off script for local player
		}
		else
		{
			DisableUnwantedBehaviours();
		}
	}
	
	Vector3 realPosition;
	Vector3 realScale;
	Quaternion realRotation;

	int timestampCount;
	
	
	float lastTime = 0;
	
	Vector3 lastCorrectPosition = Vector3.zero;
	Vector3 lastMovement = Vector3.zero;
	
	void Update()
	{
		double currentTime = PhotonNetwork.time;
		// Playback lags the shared network clock by rewindTime; blend if the newest snapshot is
		// past that point, otherwise extrapolate.
		double interpolationTime = currentTime - rewindTime;
		
		// We have a window of rewindTime where we basically play 
		// By having rewindTime the average ping, you will usually use interpolation.
		if (bufferedStates[0].timestamp > interpolationTime)
		{
			InterpolateStates(interpolationTime);
		}
		else
		{
			ExtrapolateStates();
		}
	}
	
	//We have a window of rewindTime where we basically play 
	//By having rewindTime the average ping, you will usually use interpolation.
	void InterpolateStates(double interpolationTime)
	{
		for (int i = 0; i < timestampCount; i++)
		{
			// Picks the newest snapshot at or before playback time, falling back to the oldest
			// filled slot; i-1 is its newer neighbour.
			if (bufferedStates[i].timestamp <= interpolationTime || i == timestampCount-1)
			{
				// The state one slot newer (<100ms) than the best playback state
				SyncState leftState = bufferedStates[i];
				// The state one slot older (>100ms) than the best playback state
				SyncState rightState = bufferedStates[Mathf.Max(i - 1, 0)];

				double length = rightState.timestamp - leftState.timestamp;
				float t = 0.0F;
				
				// t is the fraction from the older to the newer snapshot: 10.00 and 10.10 with
				// playback at 10.04 gives 0.4. Gaps under 1 ms keep t at 0.
				if (length > 0.001)
				{
					t = (float)((interpolationTime - leftState.timestamp) / length);
				}
				
				transform.position = Vector3.Lerp(leftState.position, rightState.position, t);
				transform.rotation = Quaternion.Slerp(leftState.rotation, rightState.rotation, t);
				transform.localScale = Vector3.Lerp(leftState.scale, rightState.scale, t);	
				
				return;
			}
		}
		
	}
	
	void ExtrapolateStates()
	{
		// Before the first packet the buffer holds no state to move towards.
		if (timestampCount == 0)
		{
			return;
		}
		SyncState latest = bufferedStates[0];
		// Keeps moving at the last measured velocity; rotation jumps to the newest snapshot.
		transform.position += lastMovement*Time.deltaTime;
		transform.rotation = latest.rotation;
		transform.localScale = Vector3.Lerp(transform.localScale, latest.scale, Time.deltaTime * 20.0f);
	}
	
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		// Reads must follow the write order exactly: position, rotation, scale, Speed,
		// RotationAngle, animator speed.
		if (stream.isWriting)
		{
			stream.SendNext( transform.position );
			stream.SendNext( transform.rotation);
			stream.SendNext( transform.localScale);
			stream.SendNext( animatorToSync.GetFloat( anim_SpeedHash));
			stream.SendNext( animatorToSync.GetFloat( anim_RotAngleHash));
			stream.SendNext( animatorToSync.speed);
		}
		else
		{
			realPosition = (Vector3)stream.ReceiveNext();
			realRotation = (Quaternion)stream.ReceiveNext();
			realScale = (Vector3)stream.ReceiveNext();
			animatorToSync.SetFloat( anim_SpeedHash, (float)stream.ReceiveNext());
			animatorToSync.SetFloat( anim_RotAngleHash, (float)stream.ReceiveNext());
			animatorToSync.speed = (float)stream.ReceiveNext();
			
			// Shifts from the oldest end so no slot is overwritten before it is copied.
			for (int i = STATE_COUNT - 1; i >= 1; i--)
			{
				bufferedStates[i] = bufferedStates[i - 1];
			}
			
			
			
			SyncState state;
			state.timestamp = info.timestamp;
			state.position = realPosition;
			state.rotation = realRotation;
			state.scale = realScale;
			bufferedStates[0] = state;
			
			// Counts filled slots, capped at the buffer length.
			timestampCount = Mathf.Min(timestampCount + 1, bufferedStates.Length);

			// Calculate movement
			float inverseTimeSinceLastPos = 1.0F/(Time.time - lastTime);
			// inverseTimeSinceLastPos holds the reciprocal of the seconds since the previous packet: 0.5
			// units over 0.1 s gives 5 units per second. A packet in the same frame as the previous
			// one keeps the last movement.
			if (Time.time > lastTime)
			{
				lastMovement = (realPosition - lastCorrectPosition)*inverseTimeSinceLastPos;
			}
			lastTime = Time.time;
			lastCorrectPosition = realPosition;

			transform.position = realPosition; // helps a bit on the jitter but still moves
		}
	}
	void DisableUnwantedBehaviours()
	{
		for(int i = 0; i < unwantedBehaviours.Length; i++)
		{
			unwantedBehaviours[i].enabled = false;
		}
	}
}
