using UnityEngine;

public class TrignometricMovement : MonoBehaviour
{
    //Magnitude is on what the animation needs to be played || Freqeuncy is the speed at placemnt
    public Vector3 Distance, MovementFrequency;
    Vector3 Moveposition;
    Vector3 startPosition;
    void Start()
    {
        // Captured once. Each frame the position is rebuilt from this, overwriting any other
        // movement.
        startPosition = transform.position;
    }
    void Update()
    {
        // Each axis swings within ±Distance around the start with period 2π/frequency seconds,
        // e.g. frequency 2 gives about 3.14 s.
        Moveposition.x = startPosition.x + Mathf.Sin(Time.timeSinceLevelLoad * MovementFrequency.x) * Distance.x;
        Moveposition.y = startPosition.y + Mathf.Sin(Time.timeSinceLevelLoad * MovementFrequency.y) * Distance.y;
        Moveposition.z = startPosition.z + Mathf.Sin(Time.timeSinceLevelLoad * MovementFrequency.z) * Distance.z;


        transform.position = new Vector3(Moveposition.x, Moveposition.y, Moveposition.z);
    }
}
