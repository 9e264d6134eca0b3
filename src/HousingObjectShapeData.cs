/*
 * Holds an object's footprint as grid cells plus the largest X, Y and Z among them, built from a
 * given cell list or as a full box.
 */
namespace Briletro
{
public class HousingObjectShapeData
{
  private HousingGridPosition[] _arrayGrid;
  private HousingGridPosition _maxPos;

  public HousingObjectShapeData(HousingGridPosition[] array_grid)
  {
    _arrayGrid = array_grid;
    if (array_grid == null)
    {
      return;
    }
    // calculate MaxPosX, MaxPosY, MaxPosZ.
    int maxX = 0, maxY = 0, maxZ = 0;
    for (int i=0;i<array_grid.Length;++i)
    {
      var p = array_grid[i];
      if (maxX < p.X) {
        maxX = p.X;
      }
      if (maxY < p.Y) {
        maxY = p.Y;
      }
      if (maxZ < p.Z) {
        maxZ = p.Z;
      }
    }
    _maxPos = new HousingGridPosition(maxX, maxY, maxZ);
  }

  public HousingObjectShapeData(int x_length, int y_length, int z_length)
  {
    // Fills x-major: lengths 2,1,3 give (0,0,0),(0,0,1),(0,0,2),(1,0,0)… and max (1,0,2).
    _arrayGrid = new HousingGridPosition[x_length * y_length * z_length];
    int i = 0;
    for (int x = 0; x < x_length; x++)
    {
      for (int y = 0; y < y_length; y++)
      {
        for (int z = 0; z < z_length; z++)
        {
          _arrayGrid[i++] = new HousingGridPosition(x, y, z);
        }
      }
    }
    _maxPos = new HousingGridPosition(x_length-1, y_length-1, z_length-1);
  }

  public HousingGridPosition[] arrayGridPos { get { return _arrayGrid; } }

  public int maxPosX { get { return _maxPos.X; } }
  public int maxPosY { get { return _maxPos.Y; } }
  public int maxPosZ { get { return _maxPos.Z; } }
}

}
