using PolygonCut;
using UnityEngine;

/// <summary>
/// Parent of a pair of GatewayObstacles. A character entering one is sent out of the other's
/// spawn point at the same speed, pointed out of that exit, at most once every 2 s.
/// </summary>
public class GateWay : MonoBehaviour
{
    public const float transferInterval = 2f;
    private float lastTransferTime = -transferInterval;

    public void TransformCharacter(GameObject character, GatewayObstacle gateway)
    {
        if (Time.time - lastTransferTime < transferInterval)
        {
            return;
        }
        GatewayObstacle exit = null;
        foreach (GatewayObstacle item in GetComponentsInChildren<GatewayObstacle>())
        {
            if (item != gateway)
            {
                exit = item;
            }
        }
        lastTransferTime = Time.time;
        gateway.PlayGetInAni();

        character.transform.position = exit.spawnPoint.position;
        Rigidbody2D body = character.GetComponent<Rigidbody2D>();
        // The spawn point sits in front of the exit, so the way from the exit to it points out.
        Vector2 outward = (exit.spawnPoint.position - exit.transform.position).normalized;
        body.velocity = outward * body.velocity.magnitude;
        exit.PlayGetOutAni();
    }
}
