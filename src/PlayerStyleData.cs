/*
 * An asset made from the Create menu as "Player Style", holding a character's mesh, material and
 * movement values. These are exposed through read-only properties. PlayerIdentifier passes one to
 * SwapCharacter as the default character.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "playerStyle", menuName = "Player Style", order = 53)]
public class PlayerStyleData : ScriptableObject
{
    [SerializeField]
    private Mesh playerModel;

    [SerializeField]
    private Material playerMat;

    [SerializeField]
    private float jumpPower = 9f;

    [SerializeField]
    private float acceleration = 50f;

    [SerializeField]
    private float deceleration = 40f;

    [SerializeField]
    private float speed = 6.5f;

    [SerializeField]
    private float airSpeed = 6f;
    
    [SerializeField]
    private bool useSparkle;



    public Mesh PlayerModel {get{return(playerModel);}}
    public Material PlayerMaterial {get{return(playerMat);}}
    public float JumpPower {get{return(jumpPower);}}
    public float Acceleration {get{return(acceleration);}}
    public float Deceleration {get{return(deceleration);}}
    public float Speed {get{return(speed);}}
    public float AirSpeed {get{return(airSpeed);}}
    public bool UseSparkle {get{return(useSparkle);}}
}
