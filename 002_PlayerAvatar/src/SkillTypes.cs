/// <summary>
/// Skill codes grouped by hundreds: serving in the 100s, attacking and jumping in the 200s,
/// movement and stamina in the 300s.
/// </summary>
public enum SkillTypes
{
    ServePower = 100,
    ServeTechnique = 101,
    AirAttackPower = 200,
    GroundAttackRange = 201,
    JumpHeight = 202,
    MovementSpeed = 300,
    MaxStamina = 301,
    StaminaRestore = 302,
    SuperpowerChargeSpeed = 400,
    Negotiations = 401
}
