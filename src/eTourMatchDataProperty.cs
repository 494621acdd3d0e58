/// <summary>
/// Field indexes of a tour match record with five script slots; MAX is 9.
/// </summary>
public enum eTourMatchDataProperty : byte
{
  TOUR_INDEX_ID = 0,
  TOUR_NAME = 1,
  TOUR_Type = 2,
  TOUR_PIC = 3,
  TOURSCRIPT_1 = 4,
  TOURSCRIPT_2 = 5,
  TOURSCRIPT_3 = 6,
  TOURSCRIPT_4 = 7,
  TOURSCRIPT_5 = 8,
  MAX = 9,
}
