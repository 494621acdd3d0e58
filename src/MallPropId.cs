/// <summary>
/// Prop shop items opened directly by id; each value is the MALL_PROP_ID column of a row in the
/// prop shop table (Prop.txt).
/// </summary>
public enum MallPropId : int
{
  MPI_Strength_Player_Safe_Material = 1,
  MPI_Strength_Equip_safe_Material = 2,
  MPI_Strength_Baby_Safe_Material = 3,
}
