using UnityEngine;

/// <summary>
/// The terrain map: a text map where each character is a square block of blockSize map pixels,
/// '#' solid and anything else empty, the first line the top of the map.
/// </summary>
public class MapDestructions : MonoBehaviour
{
    public TextAsset mapText;
    public int blockSize = 4;
    public float garvity = 1;

    string[] rows;

    string[] mapRows => rows ??= mapText.text.TrimEnd('\n').Split('\n');

    /// <summary>
    /// True when any solid map pixel lies in columns x to x+width-1 and rows y-height+1 to y, with y
    /// growing upward from the bottom of the map; a pixel outside the map is empty.
    /// </summary>
    public bool HitTest(int x, int y, int width, int height)
    {
        for (int px = x; px < x + width; px++)
        {
            for (int py = y - height + 1; py <= y; py++)
            {
                if (px < 0 || py < 0)
                    continue;
                int row = mapRows.Length - 1 - py / blockSize;
                int column = px / blockSize;
                if (row >= 0 && column < mapRows[row].Length && mapRows[row][column] == '#')
                    return true;
            }
        }
        return false;
    }

    // A transform's local position is centred on the map, as a sprite's pivot is; map pixels count
    // from the map's bottom-left corner.
    public Vector3 MPointToSPoint(Vector3 point)
    {
        return new Vector3(point.x + mapWidth / 2f, point.y + mapHeight / 2f, point.z);
    }

    public Vector3 SPointToMPoint(Vector3 point)
    {
        return new Vector3(point.x - mapWidth / 2f, point.y - mapHeight / 2f, point.z);
    }

    int mapWidth => mapRows[0].Length * blockSize;
    int mapHeight => mapRows.Length * blockSize;
}
