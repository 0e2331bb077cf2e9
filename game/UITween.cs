/*
 * Pulses a set of UI images while Enabled is true, from FixedUpdate, either fading their alpha or
 * scaling their size. Start records the original sizes for size mode. Switching Enabled off
 * restores full opacity or those sizes. Disabling alpha mode also resets the phase to 1, while
 * size mode keeps its phase, so its pulse resumes where it stopped.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITween : MonoBehaviour
{
    public enum Type {alpha, size}

    public Type type;
    
    public Image[] sprites;
    /// <summary>
    /// Filled in Start only when type is size, so switching type to size afterwards leaves it null.
    /// </summary>
    private Vector2[] originalSizes;

    private bool _enabled;

    /// <summary>
    /// Pulse phase, kept between -1 and 1; the displayed value is its absolute value clamped to
    /// 0..1.
    /// </summary>
    private float alpha;
    public float speed;


    public bool Enabled
    {
        get {return _enabled;}
        set 
        {
            // Only a real change acts, so assigning the current value again does not reset the
            // images.
            if(_enabled != value)
            {
                switch(type)
                {
                    //ALPHA
                    case Type.alpha:
                        if(!value)
                        {
                            alpha = 1;
                            foreach(Image sprite in sprites)
                            {
                                Color color = sprite.color; color.a = 1;
                                sprite.color = color;
                            }
                        }
                        break;

                    //SIZE
                    case Type.size:
                        if(!value)
                        {
                            for(int i = 0; i < sprites.Length; i++)
                            {
                                sprites[i].rectTransform.sizeDelta = originalSizes[i];
                            }
                        }
                        break;
                }

                _enabled = value;
            }
        }
    }

	void Start ()
    {
        if(type == Type.size)
        {
            originalSizes = new Vector2[sprites.Length];
            for(int i = 0; i < sprites.Length; i++)
            {
                originalSizes[i] = sprites[i].rectTransform.sizeDelta;
            }
        }
	}

    void FixedUpdate()
    {
        if(_enabled)
        {
            alpha += Time.fixedDeltaTime * speed;
            if(alpha > 1f) 
            {
                // Wrapping from just above 1 to about -1 turns Abs into a triangle wave 1→0→1 with
                // period 2/speed seconds. Example: speed 1, phase 0.99, a 0.02 s step gives 1.01,
                // which wraps to -0.99, so t = 0.99.
                alpha -= 2;
            }
            float t = Mathf.Clamp01(Mathf.Abs(alpha));

            switch(type)
            {
                //ALPHA CHANGE
                case Type.alpha:
                    
                    foreach(Image sprite in sprites)
                    {
                        Color color = sprite.color; color.a = t;
                        sprite.color = color;
                    }
                    break;

                //SIZE CHANGE
                case Type.size:
                    
                    // Scale runs from 1.25 at t = 0 down to 0.75 at t = 1; t = 0.5 gives 1.0, the
                    // original size.
                    float scale = 1.25f - t*0.5f;
                    for(int i = 0; i < sprites.Length; i++)
                    {
                        sprites[i].rectTransform.sizeDelta = originalSizes[i]*scale;
                    }
                    break;
            }
        }
    }
}
