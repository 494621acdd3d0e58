/// <summary>
/// Slots of BabyEntitySys.m_arrayAdditions, filled in the order of the baby table's bonus columns
/// (POWER, ENERGY, EXP, MONEY): vitality (活力) is POWER, physique (体力) is ENERGY.
/// </summary>
public enum EBabyItemPropertyAddition : byte
{
  EBIPA_VITALITYADDITION = 0,
  EBIPA_PHYSICALADDITION = 1,
  EBIPA_EXPADDITION = 2,
  EBIPA_GOLDADDITION = 3,
}
