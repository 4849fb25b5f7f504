/*
 * Holds a chest's Animator, looked up once in Start, a timer reset to zero, and the name of its
 * closed idle state.
 */
using System;
using StartScene;
using UnityEngine;

//宝箱动画控制
public class ChestAnimationController : MonoBehaviour
{
    private Animator animator;
    private float timer;
    private const String IdleName = "Ai_Treasure_Close";

    private void Start()
    {
        animator = this.GetComponent<Animator>();
        timer = 0;
    }

    private void Update() { }
}
