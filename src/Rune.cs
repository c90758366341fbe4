/*
 * One rune on a wheel: it is hidden or shown, has a colour type, can be selected and can carry a
 * boost. Unhide rolls a random type from Player.self.EnabledColors and puts the matching ready
 * material into renderer slot 1. Select speeds up the wheel, fires the boost and swaps in the
 * selected material during CoTap. Blink pulses the selected colour and fouls the boost. Hide and
 * Unhide tell the parent Wheel and run CoTurn, a quarter-second spin that ends facing away from or
 * toward the wheel centre. The parent must carry a Wheel, and the renderer needs at least two
 * materials.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class Rune : MonoBehaviour
{
    private int             mType                   = 0;
    /// <summary>
    /// Starts hidden so that the first Unhide call goes through.
    /// </summary>
    private bool            mHidden                 = true;
    private bool            mSelected               = false;
    /// <summary>
    /// Set by OnReset; CoTap always returns to this scale.
    /// </summary>
    private float           mDefaultScale           = 1;
    private bool            mTurning                = false;
    private Wheel           mWheel                  = null;
    private BoostAbstract   mBoost                  = null;

    // ########################################
    // MonoBehaviour
    // ########################################

    void Start()
    {
        mWheel = this.transform.parent.GetComponent<Wheel>();
    }   // Start //

    // ########################################
    // PUBLIC
    // ########################################

    public void OnReset(float iDistance, float iScale)
    {
        mDefaultScale = iScale;
        // Adds to the current position, so calling it again pushes the rune further along its
        // forward axis.
        this.transform.position += this.transform.forward.normalized * iDistance;
        this.transform.localScale = Vector3.one * iScale;
    }   // OnReset //

    public int      Index           { get; set; }
    public int      Type            { get { return mType; } set { mType = value; } }
    /// <summary>
    /// Reads the parent Wheel on each call instead of using the cached mWheel.
    /// </summary>
    public bool     Active          { get { return this.transform.parent.GetComponent<Wheel>().enabled; } }
    public bool     Selected        { get { return mSelected; } }
    public bool     Hidden          { get { return mHidden; } }
    public bool     Turning         { get { return mTurning; } }
    public Wheel    Wheel           { get { return mWheel; } }
    public BoostAbstract Boost      { get { return mBoost; } set { mBoost = value; } }

    public void Hide()
    {
        mSelected = false;
        mHidden = true;
        mWheel.OnRuneHidden();
        StartCoroutine(CoTurn(-1));
    }   // Hide //

    public void Unhide()
    {
        // An already visible rune keeps its type and does not turn again.
        if (!mHidden)
        {
            return;
        }
        
        var lMaterials  = this.GetComponent<Renderer>().materials;
        // The integer Range excludes its upper bound, so the type is 0 to EnabledColors-1 and
        // indexes the Cache material tables.
        mType           = UnityEngine.Random.Range(0, Player.self.EnabledColors);
        lMaterials[1]   = Cache.self.materials.ready[mType];
        mSelected       = false;
        mHidden         = false;

        mWheel.OnRuneShown();

        this.GetComponent<Renderer>().materials = lMaterials;
        StartCoroutine(CoTurn(1));
    }   // Unhide //

    public void Select(Player iPlayer, int iCount)
    {
        mSelected = true;
        this.transform.parent.GetComponent<Wheel>().SpeedUp();
        ActivateBoost(iPlayer);
        StartCoroutine(CoTap());
    }   // Select //

    public void Blink()
    {
        var lMaterials  = this.GetComponent<Renderer>().materials;
        lMaterials[1]   = Cache.self.materials.selected[mType];
        this.GetComponent<Renderer>().materials = lMaterials;
        StartCoroutine(CoBlink());

        if (mBoost != null)
        {
            mBoost.Foul();
        }   // iff //
    }   // Blink //

    // ########################################
    // PRIVATE
    // ########################################

    private IEnumerator CoTap()
    {
        var     lMaterials  = this.GetComponent<Renderer>().materials;
        // Shrinks to 90% at once, then grows back over 0.2 s.
        var     lScale      = Vector3.one * mDefaultScale * 0.9f;
        float   lDuration   = 0.2f;

        this.transform.localScale = lScale;
        yield return new WaitForSeconds(0.1f);

        lMaterials[1]   = Cache.self.materials.selected[mType];
        this.GetComponent<Renderer>().materials = lMaterials;

        for (float lTime = 0; lTime <= lDuration; lTime += Time.deltaTime)
        {
            this.transform.localScale = Vector3.Lerp(lScale, Vector3.one * mDefaultScale, lTime / lDuration);
            yield return null;
        }   // for //

        this.transform.localScale = Vector3.one * mDefaultScale;
    }   // CoTap //

    private IEnumerator CoTurn(float iDir)
    {
        var lPos = this.transform.localPosition;
        var lTime = Time.time;
        mTurning = true;

        do
        {
            // 720°/s for about 0.25 s gives roughly half a turn; the end pose is set directly
            // afterwards.
            this.transform.Rotate(Vector3.up, 720 * Time.deltaTime, 
                UnityEngine.Space.Self);
            yield return null;
        }   // do //
        while (lTime + 0.25f > Time.time);

        this.transform.localPosition    = lPos;
        // A direction of 1 faces the parent's centre and -1 faces away, as Unhide and Hide use.
        this.transform.rotation          =
                Quaternion.LookRotation(iDir * (this.transform.parent.position - this.transform.position), this.transform.up);
        mTurning = false;
    }   // CoTurn //

    private IEnumerator CoBlink()
    {
        float   lDuration   = 1.5f;
        var     lMaterials  = this.GetComponent<Renderer>().materials;
        var     lColor0     = lMaterials[1].color;
        var     lColor1     = lColor0;

        for (float lTime = 0; lTime < lDuration; lTime += Time.deltaTime)
        {
            // The factor 0.8 + sin/4 swings between 0.55 and 1.05, and 6π over the duration gives
            // three pulses in 1.5 s.
            lColor1 = lColor0 * (0.8f + Mathf.Sin(6 * Mathf.PI * lTime / lDuration) / 4f);
            lMaterials[1].color = lColor1;
            this.GetComponent<Renderer>().materials = lMaterials;
            yield return null;
        }   // for //

        lMaterials[1].color = lColor0;
        this.GetComponent<Renderer>().materials = lMaterials;
    }   // CoBlink //

    private void ActivateBoost(Player iPlayer)
    {
        // A boost fires only if one is attached and its component is enabled.
        if (mBoost != null && mBoost.enabled)
        {
            mBoost.Activate(iPlayer);
        }   // iff //
    }   // ActivateBoost //
}   // Rune //
