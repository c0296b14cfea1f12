/// <summary>
/// Holds fixed integer state values for animation controllers: each class nests a Base_Layer enum
/// naming its states with explicit values, and a LayerIndex enum whose single member, Base_Layer,
/// is 0. No logic runs here; callers cast a member to int, so
/// (int)Brooke_Controller.Base_Layer.Idle yields 1432961145. A state name carries the same value in
/// every class that lists it, so a number alone cannot tell which controller it came from.
/// </summary>
public class Brooke_Controller
{
    /// <summary>
    /// Every member has an explicit value, so reordering or inserting members changes no value;
    /// negative values such as Happy fit the default int backing type.
    /// </summary>
    public enum Base_Layer
    {
        ///<summary>Idle = 1432961145</summary>
        Idle = 1432961145,
        ///<summary>Happy = -94313649</summary>
        Happy = -94313649,
    }
    /// <summary>
    /// Names layer index 0; no other layer is listed for this controller, nor for any controller in
    /// this file.
    /// </summary>
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
/// <summary>
/// Comet_Idle has the same value, -952488639, as in objComet_Controller, so the two enums agree
/// member for member.
/// </summary>
public class Comet_Controller
{
    public enum Base_Layer
    {
        ///<summary>Comet_Idle = -952488639</summary>
        Comet_Idle = -952488639,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
/// <summary>
/// Not the same as electricWall_Controller below despite the similar name: this one lists
/// ElectricWall_Idle, the other lists Idle, and their values differ.
/// </summary>
public class ElectricWall_Atlas_Controller
{
    public enum Base_Layer
    {
        ///<summary>ElectricWall_Idle = 1667182552</summary>
        ElectricWall_Idle = 1667182552,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
/// <summary>
/// Its single Idle member takes the same 1432961145 that Idle has in every other controller here.
/// </summary>
public class electricWall_Controller
{
    public enum Base_Layer
    {
        ///<summary>Idle = 1432961145</summary>
        Idle = 1432961145,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
/// <summary>
/// ForceField_Controller, GasEffect_Controller and GooProjectile_Controller each list a single
/// state, so their Base_Layer enums have one member apiece.
/// </summary>
public class ForceField_Controller
{
    public enum Base_Layer
    {
        ///<summary>ForceField_Idle = -977877552</summary>
        ForceField_Idle = -977877552,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
/// <summary>
/// Same two names and values as Brooke_Controller; Gilbert, Swimmington and Xtreme repeat the pair
/// as well.
/// </summary>
public class Friends_Controller
{
    public enum Base_Layer
    {
        ///<summary>Idle = 1432961145</summary>
        Idle = 1432961145,
        ///<summary>Happy = -94313649</summary>
        Happy = -94313649,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
public class GasEffect_Controller
{
    public enum Base_Layer
    {
        ///<summary>GasEffect_Idle = 31327534</summary>
        GasEffect_Idle = 31327534,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
public class Gilbert_Controller
{
    public enum Base_Layer
    {
        ///<summary>Idle = 1432961145</summary>
        Idle = 1432961145,
        ///<summary>Happy = -94313649</summary>
        Happy = -94313649,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
public class GooProjectile_Controller
{
    public enum Base_Layer
    {
        ///<summary>GooProjectile = 1686969343</summary>
        GooProjectile = 1686969343,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
/// <summary>
/// Three idle variants, each with its own value; the values do not follow the suffix numbers, for
/// example Idle150 is -2008588953 and Idle200 is -143255685.
/// </summary>
public class MiniStar_Controller
{
    public enum Base_Layer
    {
        ///<summary>MiniStar_Idle = 574658023</summary>
        MiniStar_Idle = 574658023,
        ///<summary>MiniStar_Idle150 = -2008588953</summary>
        MiniStar_Idle150 = -2008588953,
        ///<summary>MiniStar_Idle200 = -143255685</summary>
        MiniStar_Idle200 = -143255685,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
/// <summary>
/// Burst, 968081462, is shared with catapult_Controller and smallCatapult_Controller.
/// </summary>
public class Planet_Nova_Controller
{
    public enum Base_Layer
    {
        ///<summary>Idle = 1432961145</summary>
        Idle = 1432961145,
        ///<summary>Burst = 968081462</summary>
        Burst = 968081462,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
/// <summary>
/// Nine states, the most in this file; Jump equals oinker_Controller's Jump at 788460410.
/// </summary>
public class Player_Controller
{
    public enum Base_Layer
    {
        ///<summary>Idle = 1432961145</summary>
        Idle = 1432961145,
        ///<summary>Hurt = 1321267574</summary>
        Hurt = 1321267574,
        ///<summary>Idle_Blink = -617432637</summary>
        Idle_Blink = -617432637,
        ///<summary>Jump = 788460410</summary>
        Jump = 788460410,
        ///<summary>Yahoo = -1940188038</summary>
        Yahoo = -1940188038,
        ///<summary>Fail = 258661925</summary>
        Fail = 258661925,
        ///<summary>Success = 1332463018</summary>
        Success = 1332463018,
        ///<summary>Jump_Idle = -916648961</summary>
        Jump_Idle = -916648961,
        ///<summary>Jump_Idle_Blink = -1212675780</summary>
        Jump_Idle_Blink = -1212675780,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
/// <summary>
/// Robot01 through Robot04 and enemyRobot01 each list only Idle at 1432961145, so their enums are
/// identical in value.
/// </summary>
public class Robot01_Controller
{
    public enum Base_Layer
    {
        ///<summary>Idle = 1432961145</summary>
        Idle = 1432961145,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
public class Robot02_Controller
{
    public enum Base_Layer
    {
        ///<summary>Idle = 1432961145</summary>
        Idle = 1432961145,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
public class Robot03_Controller
{
    public enum Base_Layer
    {
        ///<summary>Idle = 1432961145</summary>
        Idle = 1432961145,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
public class Robot04_Controller
{
    public enum Base_Layer
    {
        ///<summary>Idle = 1432961145</summary>
        Idle = 1432961145,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
public class Swimmington_Controller
{
    public enum Base_Layer
    {
        ///<summary>Idle = 1432961145</summary>
        Idle = 1432961145,
        ///<summary>Happy = -94313649</summary>
        Happy = -94313649,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
/// <summary>
/// Explosion appears only in this controller; Idle is the shared 1432961145.
/// </summary>
public class Volcano_Controller
{
    public enum Base_Layer
    {
        ///<summary>Idle = 1432961145</summary>
        Idle = 1432961145,
        ///<summary>Explosion = 250486868</summary>
        Explosion = 250486868,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
public class Xtreme_Controller
{
    public enum Base_Layer
    {
        ///<summary>Idle = 1432961145</summary>
        Idle = 1432961145,
        ///<summary>Happy = -94313649</summary>
        Happy = -94313649,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
/// <summary>
/// Lists Burst before Idle, unlike Planet_Nova_Controller; because every value is explicit, the
/// order changes nothing and both values equal Planet_Nova's.
/// </summary>
public class catapult_Controller
{
    public enum Base_Layer
    {
        ///<summary>Burst = 968081462</summary>
        Burst = 968081462,
        ///<summary>Idle = 1432961145</summary>
        Idle = 1432961145,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
public class enemyRobot01_Controller
{
    public enum Base_Layer
    {
        ///<summary>Idle = 1432961145</summary>
        Idle = 1432961145,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
public class fxFlame_Controller
{
    public enum Base_Layer
    {
        ///<summary>fxFlame_Idle = 1050904449</summary>
        fxFlame_Idle = 1050904449,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
public class gooBall_Controller
{
    public enum Base_Layer
    {
        ///<summary>gooBall_LOOP = -1324033152</summary>
        gooBall_LOOP = -1324033152,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
public class invulnerability_Controller
{
    public enum Base_Layer
    {
        ///<summary>powerUp_Invicibility = 703360164</summary>
        powerUp_Invicibility = 703360164,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
/// <summary>
/// Three states with unrelated values; since each value is explicit, the member order of IN, OUT
/// and LOOP defines no sequence.
/// </summary>
public class jetPack_Controller
{
    public enum Base_Layer
    {
        ///<summary>jetPack_IN = 695447036</summary>
        jetPack_IN = 695447036,
        ///<summary>jetPack_OUT = -1482882862</summary>
        jetPack_OUT = -1482882862,
        ///<summary>jetPack_LOOP = 2065814099</summary>
        jetPack_LOOP = 2065814099,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
/// <summary>
/// Mirrors Comet_Controller: one member with the same name and value.
/// </summary>
public class objComet_Controller
{
    public enum Base_Layer
    {
        ///<summary>Comet_Idle = -952488639</summary>
        Comet_Idle = -952488639,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
/// <summary>
/// Run and Jump; Jump takes the value Player_Controller uses.
/// </summary>
public class oinker_Controller
{
    public enum Base_Layer
    {
        ///<summary>Run = -827840423</summary>
        Run = -827840423,
        ///<summary>Jump = 788460410</summary>
        Jump = 788460410,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
/// <summary>
/// Two states, Once and Idle, with unrelated values, one positive and one negative.
/// </summary>
public class planetReflect_Controller
{
    public enum Base_Layer
    {
        ///<summary>planetReflect_Once = 832059338</summary>
        planetReflect_Once = 832059338,
        ///<summary>planetReflect_Idle = -1627590385</summary>
        planetReflect_Idle = -1627590385,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
/// <summary>
/// Idle plus Shoot; Shoot's 885627960 appears in no other controller here.
/// </summary>
public class robotCannon_Controller
{
    public enum Base_Layer
    {
        ///<summary>Idle = 1432961145</summary>
        Idle = 1432961145,
        ///<summary>Shoot = 885627960</summary>
        Shoot = 885627960,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
public class robotFire_Controller
{
    public enum Base_Layer
    {
        ///<summary>robotFire_LOOP = 859389835</summary>
        robotFire_LOOP = 859389835,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
/// <summary>
/// Identical to catapult_Controller in names, order and values.
/// </summary>
public class smallCatapult_Controller
{
    public enum Base_Layer
    {
        ///<summary>Burst = 968081462</summary>
        Burst = 968081462,
        ///<summary>Idle = 1432961145</summary>
        Idle = 1432961145,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
/// <summary>
/// Idle plus In and Out; In is negative and Out positive, with no numeric link between them.
/// </summary>
public class teleporter_Controller
{
    public enum Base_Layer
    {
        ///<summary>Idle = 1432961145</summary>
        Idle = 1432961145,
        ///<summary>In = -436882359</summary>
        In = -436882359,
        ///<summary>Out = 657776896</summary>
        Out = 657776896,
    }
    public enum LayerIndex
    {
        ///<summary>Base_Layer = 0</summary>
        Base_Layer = 0,
    }
}
