/*
 * Inspector-assigned data for one character model: foot, hip and animator references, jump, land,
 * footstep and hit audio clips, a HUD material, renderers and HUD render placement.
 */
using UnityEngine;

public class CharacterModel : MonoBehaviour
{
    public Transform _leftFoot;
    public Transform _rightFoot;
    public Transform _hip;
    public Animator _animator;
    public AudioClip JumpAudio;
    public AudioClip LandAudio;
    public AudioClip FootStepAudio;
    public AudioClip HitAudio;
    public float SpeedRotate;
    public Material MaterialHud;
    public Renderer[] ListRender;
    [HideInInspector]
    public CharacterModel _cloneModel;
    [Header("HUD Render")]
    public Vector3 Position = Vector3.zero;
    public Vector3 Rotation = Vector3.zero;
}
