/*
 * Spiral kinds held in one signed byte; zero means Invalid.
 */
namespace geometry
{
    public enum SpiralType : sbyte
    {
        Invalid = 0,
        Clothoid = 1
    }
}
