/// <summary>
/// Turns joystick moves into progress toward one of two sequences, chosen by m_NowDown. Completing
/// m_Key1 calls m_Mission.Up and switches to m_Key2, and completing m_Key2 calls Down and switches
/// back; each completion closes the popup.
/// </summary>
public class Pop7Desk : PopBase
{
    public string m_Key1;
    public string m_Key2;
    string m_MyKey;
    public Mission7 m_Mission;
    bool m_NowDown = true;//true为向下，false为向上

    public void Move(int index)
    {
        m_MyKey += index;
        if (m_NowDown && m_Key1.Contains(m_MyKey))
        {
            if (m_MyKey.Length >= m_Key1.Length)
            {
                m_NowDown = false;
                m_Mission.Up();
                Btn_Close();
                m_MyKey = string.Empty;
            }
        }
        else if(!m_NowDown && m_Key2.Contains(m_MyKey))
        {
            if (m_MyKey.Length >= m_Key2.Length)
            {
                m_NowDown = true;
                m_Mission.Down();
                Btn_Close();
                m_MyKey = string.Empty;
            }
        }
        else
        {
            // A wrong move restarts the entry with that move as its first step.
            m_MyKey = index.ToString();
        }
    }
}
