/*
 * Runs a 3x3 tile-rotation lock. m_MyKey holds the item sprite index for each cell in row-major
 * order, and both m_MagicCubes and m_mainMagicCubes display it. Each trigger rotates one column or
 * row by one step, and the new state becomes a digit string that is compared with m_Key. LockOpen
 * forces both grids to show the key's pattern before opening.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pop8DoorLock : LockBase
{
    public Image[] m_MagicCubes;
    public Sprite[] m_ItemSprites;

    public string m_Key;
    public int[] m_MyKey;

    public Image[] m_mainMagicCubes;

    public override void Init(params string[] itemName)
    {
        base.Init(itemName);
        if (m_MyKey == null || m_MyKey.Length == 0)
        {
            // With no saved state, each cell starts with its own index, giving 012345678 for a
            // nine-character key.
            m_MyKey = new int[m_Key.Length];
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                m_MyKey[i] = i;
            }
        }
        for (int i = 0; i < m_MagicCubes.Length; i++)
        {
            m_MagicCubes[i].sprite = m_ItemSprites[m_MyKey[i]];
        }
        for (int i = 0; i < m_mainMagicCubes.Length; i++)
        {
            m_mainMagicCubes[i].sprite = m_ItemSprites[m_MyKey[i]];
        }
    }

    public override void Btn_TriggerClick(int index)
    {
        // Triggers 0–2 shift column index toward row 0, with the top value wrapping to the bottom.
        // For example, index 1 changes cells 1,4,7 from a,b,c to b,c,a.
        if (index <= 2)
        {
            // Sprites are set from the old values before the array rotates, so the sprite lines
            // and the swap must follow the same pattern.
            m_MagicCubes[index].sprite = m_ItemSprites[m_MyKey[index + 3]];
            m_MagicCubes[index + 3].sprite = m_ItemSprites[m_MyKey[index + 6]];
            m_MagicCubes[index + 6].sprite = m_ItemSprites[m_MyKey[index]];

            m_mainMagicCubes[index].sprite = m_ItemSprites[m_MyKey[index + 3]];
            m_mainMagicCubes[index + 3].sprite = m_ItemSprites[m_MyKey[index + 6]];
            m_mainMagicCubes[index + 6].sprite = m_ItemSprites[m_MyKey[index]];
            int temp = m_MyKey[index];
            m_MyKey[index] = m_MyKey[index + 3];
            m_MyKey[index + 3] = m_MyKey[index + 6];
            m_MyKey[index + 6] = temp;
        }
        else if (index <= 5)
        {
            // Triggers 3–5 rotate row index%3, which starts at cell index%3*3, one step right with
            // the last value wrapping to the first. For example, index 4 turns cells 3,4,5 from
            // a,b,c into c,a,b.
            int rowIndex = index % 3 * 3;
            m_MagicCubes[rowIndex].sprite = m_ItemSprites[m_MyKey[rowIndex + 2]];
            m_MagicCubes[rowIndex + 1].sprite = m_ItemSprites[m_MyKey[rowIndex]];
            m_MagicCubes[rowIndex + 2].sprite = m_ItemSprites[m_MyKey[rowIndex + 1]];

            m_mainMagicCubes[rowIndex].sprite = m_ItemSprites[m_MyKey[rowIndex + 2]];
            m_mainMagicCubes[rowIndex + 1].sprite = m_ItemSprites[m_MyKey[rowIndex]];
            m_mainMagicCubes[rowIndex + 2].sprite = m_ItemSprites[m_MyKey[rowIndex + 1]];
            int temp = m_MyKey[rowIndex];
            m_MyKey[rowIndex] = m_MyKey[rowIndex + 2];
            m_MyKey[rowIndex + 2] = m_MyKey[rowIndex + 1];
            m_MyKey[rowIndex + 1] = temp;
        }
        else if (index <= 8)
        {
            // Triggers 6–8 address columns in reverse (6→2, 7→1, 8→0) and shift the column
            // downward. For example, cells a,b,c from top become c,a,b.
            int line = 2 - index % 3;
            m_MagicCubes[line].sprite = m_ItemSprites[m_MyKey[line + 6]];
            m_MagicCubes[line + 3].sprite = m_ItemSprites[m_MyKey[line]];
            m_MagicCubes[line + 6].sprite = m_ItemSprites[m_MyKey[line + 3]];

            m_mainMagicCubes[line].sprite = m_ItemSprites[m_MyKey[line + 6]];
            m_mainMagicCubes[line + 3].sprite = m_ItemSprites[m_MyKey[line]];
            m_mainMagicCubes[line + 6].sprite = m_ItemSprites[m_MyKey[line + 3]];
            int temp = m_MyKey[line];
            m_MyKey[line] = m_MyKey[line + 6];
            m_MyKey[line + 6] = m_MyKey[line + 3];
            m_MyKey[line + 3] = temp;
        }
        else
        {
            // Any other index addresses rows in reverse (9→cell 6, 10→cell 3, 11→cell 0) and
            // rotates the row left, so a,b,c becomes b,c,a.
            int line = (2 - index % 3) * 3;
            m_MagicCubes[line].sprite = m_ItemSprites[m_MyKey[line + 1]];
            m_MagicCubes[line + 1].sprite = m_ItemSprites[m_MyKey[line + 2]];
            m_MagicCubes[line + 2].sprite = m_ItemSprites[m_MyKey[line]];

            m_mainMagicCubes[line].sprite = m_ItemSprites[m_MyKey[line + 1]];
            m_mainMagicCubes[line + 1].sprite = m_ItemSprites[m_MyKey[line + 2]];
            m_mainMagicCubes[line + 2].sprite = m_ItemSprites[m_MyKey[line]];
            int temp = m_MyKey[line];
            m_MyKey[line] = m_MyKey[line + 1];
            m_MyKey[line + 1] = m_MyKey[line + 2];
            m_MyKey[line + 2] = temp;
        }

        string key = string.Empty;
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            key += m_MyKey[i];
        }
        if (key.Equals(m_Key))
        {
            LockOpen();
        }
    }

    public override void LockOpen()
    {
        for (int i = 0; i < m_MagicCubes.Length; i++)
        {
            // Each key character is parsed as a sprite index, so m_Key must consist of digits.
            m_MagicCubes[i].sprite = m_ItemSprites[int.Parse(m_Key.Substring(i, 1))];
        }
        for (int i = 0; i < m_mainMagicCubes.Length; i++)
        {
            m_mainMagicCubes[i].sprite = m_ItemSprites[int.Parse(m_Key.Substring(i, 1))];
        }
        base.LockOpen();
    }
}
