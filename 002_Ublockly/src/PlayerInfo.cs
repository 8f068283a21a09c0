using UnityEngine;
/// <summary>
/// 人物数值
/// </summary>
public class PlayerInfo
{
    /// <summary>
    /// 等级
    /// </summary>
    public int Level;//等级
    /// <summary>
    /// 经验值
    /// </summary>
    public float ExperiencePoints;//经验值
    /// <summary>
    /// 血量
    /// </summary>
    public float HP;//血量
    /// <summary>
    /// 防御力
    /// </summary>
    public float Defenses;//防御力
    /// <summary>
    /// 暴击率
    /// </summary>
    public float CriticalChance;//暴击率
    /// <summary>
    /// 暴击伤害
    /// </summary>
    public float CriticalDamage;//暴击伤害
    /// <summary>
    /// 攻击速度
    /// </summary>
    public float AttackSpeed;//攻击速度
    /// <summary>
    /// 移动速度
    /// </summary>
    public float MoveSpeed;//移动速度
}
