/*
 * A dial lock in which clicking a dial advances it one step and shifts the next dial, wrapping to
 * the first, by `m_LinkValue[index]`. The door opens when every dial equals `m_Key`.
 */
using UnityEngine;
using DG.Tweening;

public class Pop5DoorLock : LockRotateBase {

	public int[] m_LinkValue;

	public override void LockOpen() {
		base.LockOpen();
		SoundManager.Instance.PlayEffect(SoundName.effect_doorOpen);
	}
	public override void Btn_TriggerClick(int index) {
		int linkIndex = (index + 1) % m_Triggers.Length;
		m_MyKey[index] = (m_MyKey[index] + 1) % m_MaxKey;
		// Adding `m_MaxKey` keeps a negative link non-negative. For example, with a max of 4, a
		// value of 0 and a link of -1 give (0-1+4)%4 = 3.
		m_MyKey[linkIndex] = (m_MyKey[linkIndex] + m_LinkValue[index] + m_MaxKey) % m_MaxKey;
		m_Trans[index].DORotate(new Vector3(0, 0, m_Power), 0.1f, RotateMode.LocalAxisAdd);
		m_Trans[linkIndex].DORotate(new Vector3(0, 0, m_Power * m_LinkValue[index]), 0.1f, RotateMode.LocalAxisAdd);
		for (int i = 0; i < m_MyKey.Length; i++) {
			if (m_MyKey[i] != m_Key[i]) {
				return;
			}
		}
		LockOpen();
	}
}
