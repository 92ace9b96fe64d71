/*
 * Maps a pixel rectangle on a texture, measured from the top-left corner, to a UV zone in 0–1
 * units measured from the bottom-left. The Vector2 overload does the work, the Material overloads
 * take the main texture's size, and the point overloads return the zone's points or null when no
 * zone is built.
 */
using UnityEngine;

using DORDAVIO.Entity;

namespace DORDAVIO.Utils
{
    public class UvUtils
    {
        static UvUtils _instance;

        public UvUtils() { }

        public static UvUtils Instance
        {
            get
            {
                if(null == UvUtils._instance) {  _instance = new UvUtils(); }
                return _instance;
            }
        }

        public UVZone getUvZone(ImageZone imgRect, Vector2 textSize)
        {
            // Null when the texture has no area or the rectangle starts past its right or bottom
            // edge.
            if (textSize.x <= 0 || textSize.y <= 0 || imgRect.topLeftPosition.x > textSize.x || imgRect.topLeftPosition.y > textSize.y) return null;

            // A rectangle overrunning the texture is cut at its edge.
            float sizeY = (imgRect.topLeftPosition.y + imgRect.height) > textSize.y ? textSize.y - imgRect.topLeftPosition.y : imgRect.height;
            float sizeX = (imgRect.topLeftPosition.x + imgRect.width) > textSize.x ? textSize.x - imgRect.topLeftPosition.x : imgRect.width;
            // Flips y: on a 256x128 texture, a rectangle at (64,32) sized 32x16 gives bottom-left
            // (0.25, 1 - 48/128 = 0.625) and size 0.125 by 0.125.
            Vector2 bottomLeftPosition = new Vector2(imgRect.topLeftPosition.x / textSize.x , 1 - ( imgRect.topLeftPosition.y + sizeY ) / textSize.y);

            return new UVZone( bottomLeftPosition, sizeX / textSize.x, sizeY / textSize.y);
        }

        public UVZone getUvZone( ImageZone imgRect, Material material )
        {
            Vector2 textSize = new Vector2( material.mainTexture.width, material.mainTexture.height );
            return getUvZone( imgRect, textSize );
        }

        public Vector2[] getUvPoints(ImageZone imgRec, Vector2 textSize)
        {
            UVZone uvZone = getUvZone(imgRec, textSize);
            if (uvZone != null)
            {
                return uvZone.getUVPoints();
            }
            return null;
        }

        public Vector2[] getUvPoints( ImageZone imgRec, Material material )
        {
            UVZone uvZone = getUvZone( imgRec, material );
            if ( uvZone != null ) {
                return uvZone.getUVPoints();
            }
            return null;
        }
    }
}
