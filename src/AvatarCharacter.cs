using UnityEngine;

/// <summary>
/// The character on screen: in a level, a post-level screen or the store. It keeps its state and
/// plays it through its Animator, whose triggers and states are named after CharacterState.
/// </summary>
public class AvatarCharacter : MonoBehaviour
{
    public static AvatarCharacter instance;

    public enum CharacterState
    {
        Idle, Afraid, Won, Dying, Drawning, Dead
    }

    public CharacterState state;
    Animator animator;

    void Awake()
    {
        // The latest character to wake is the one the static setters drive.
        instance = this;
        animator = GetComponent<Animator>();
    }

    public bool IsDead()
    {
        return state == CharacterState.Dying || state == CharacterState.Drawning || state == CharacterState.Dead;
    }

    public static void SetState(CharacterState newState)
    {
        instance.state = newState;
        instance.animator.SetTrigger(newState.ToString());
    }

    public static void SetStateImediately(CharacterState newState)
    {
        instance.state = newState;
        instance.animator.Play(newState.ToString());
    }
}
