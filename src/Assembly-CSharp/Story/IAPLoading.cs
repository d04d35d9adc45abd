/*
 * A modal loading overlay. Awake publishes the instance and initializes IAPManager, Start builds a
 * paused endless spin, and StartLoading and StopLoading toggle the icon, the spin and the mask's
 * input blocking.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class IAPLoading : MonoBehaviour {

    public static IAPLoading Instance { get; private set; }

    public Image loadingIcon;

    private Image maskImage;

    private void Awake()
    {
        Instance = this;
        IAPManager.Instance.Init();
    }
    // Use this for initialization
    void Start () {
        maskImage = gameObject.GetComponent<Image>();
        maskImage.raycastTarget = false;
        // One linear full turn per loop, looped forever and kept alive so DORestart and DOPause
        // can reuse it.
        loadingIcon.transform.DORotate(new Vector3(0, 0, -360), 1, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1).SetAutoKill(false).Pause();
        loadingIcon.gameObject.SetActive(false);
    }

    public void StartLoading()
    {
        loadingIcon.gameObject.SetActive(true);
        loadingIcon.transform.DORestart();
        maskImage.raycastTarget = true;
    }

    public void StopLoading()
    {
        loadingIcon.gameObject.SetActive(false);
        loadingIcon.transform.DOPause();
        maskImage.raycastTarget = false;
    }
}
