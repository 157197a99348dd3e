using UnityEngine;

/*This is an example script that methodically animates a texture from a tiled set of frames.  When placed on an object with a tiled Material/Texture
 * the script will play back the texture like a conventional sprite animation.
 */
public class AnimatedTextureWakeUVs : MonoBehaviour
{
    //the two tiling properties so that the Unity file can reference them
    public int _uvTieX = 1;
    /// <summary>
    /// Both tile counts must be at least 1, or the tile size divides by zero and the frame modulo
    /// throws.
    /// </summary>
    public int _uvTieY = 1;

    //the frames per second
    public int _fps = 10;

    //variables that dont need to be seen in unity
    private int _lastIndex = -1;
    private Vector2 _size;
    /// <summary>
    /// Reading .material gives this renderer its own material copy, so other objects sharing the
    /// material are not animated.
    /// </summary>
    private Renderer _myRenderer;

    // Use this for initialization
    void Start()
    {
        //calculate the size of each tile
        _size = new Vector2(1.0f / _uvTieX, 1.0f / _uvTieY);
        //set the renderer
        _myRenderer = GetComponent<Renderer>();
        //if for some reason there is no renderer, dont bother with the script
        if (_myRenderer == null)
            enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        //This is a simple equation to calculate the current tile in a tiled set.
        //the modulo (%) ensures that the index is contained inside the total set.
        //the cast of the Time.timeSinceLevelLoad (from float to int) rounds it down to the nearest whole number.
        int index = (int)(Time.timeSinceLevelLoad * _fps) % (_uvTieX * _uvTieY);

        //when the index is different, update the uv coordinates
        if (index != _lastIndex)
        {
            //two simple formulas to calculate the x and y (column and row) of a tile
            int x = index % _uvTieX;
            // Rows are counted from the top, so the V offset is flipped from the bottom-left UV
            // origin. With a 4x2 sheet at 10 fps and t=0.55, index 5 gives x=1, y=1 and an offset
            // of (0.25, 0).
            int y = index / _uvTieX;
            //create a vector that is equal to the current tile's x and y based on their size
            Vector2 offset = new Vector2(x * _size.x, 1f - _size.y - y * _size.y);
            //set the renderer's texture offset to our newly calculated offset.
            _myRenderer.material.SetTextureOffset("_MainTex", offset);
            //set the texture's size for good measure
            _myRenderer.material.SetTextureScale("_MainTex", _size);
            //update the index
            _lastIndex = index;
        }
    }
}
