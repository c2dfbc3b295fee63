/*
 * Holds sprite and font atlas data. An Atlas maps item names to AtlasItem rectangles, built lazily
 * from a serialized list. When that list is empty, it parses a comma-separated coordinates text
 * asset and saves through AtlasManager. FontCharacter and FontInfo read a font description of
 * key=value fields and can cut one glyph into its own texture, padded to the font's full height.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using RalroRo.Extensions;
using RalroRo.Helpers;

namespace RalroRo.Managers
{
    [Serializable]
    public class Atlas
    {
        public string AtlasName = string.Empty;
        public Texture2D AtlasTexture;
        public TextAsset AtlasCoordinates;
        public bool External;
        public int Padding;

        public int width = 1;
        public int height = 1;

        /// <summary>
        /// Serialized list that the name lookup is built from; when it already has entries, the
        /// coordinates text is not parsed again.
        /// </summary>
        public List<AtlasItem> StoredElements;

        /// <summary>
        /// Lookup cache, null until Elements is first read or after Reset; on duplicate names the
        /// later list entry wins.
        /// </summary>
        private Dictionary<string, AtlasItem> elements;

        public Dictionary<string, AtlasItem> Elements
        {
            get
            {
                if ( elements == null )
                {
                    LoadElements();
                }
                return elements;
            }
        }

        public Atlas()
        {
        }

        public Atlas( string key )
        {
            AtlasName = key;
        }

        public override string ToString()
        {

            return string.Format( AtlasName );
        }

        /// <summary>
        /// Clears only the cache; the next Elements access rebuilds it from StoredElements without
        /// parsing the text again.
        /// </summary>
        public void Reset()
        {
            elements = null;
        }

        public void LoadElements()
        {
            if ( StoredElements == null || StoredElements.Count == 0 )
            {
                StoredElements = new List<AtlasItem>( );
                if ( AtlasCoordinates == null )
                {
                    Debug.Log( "Missing coordinates!" );
                    elements = new Dictionary<string, AtlasItem>( );
                    return;
                }

                // Each line needs seven comma-separated fields: name, x, y, width, height,
                // scaledSize, charCode. For example, "star,0,0,32,32,32,0" gives a 32 by 32 rect
                // at the origin that is not a font. Fewer fields throw IndexOutOfRangeException,
                // and extra fields are ignored.
                string[] lines = AtlasCoordinates.text.Split( "\n"[0] );
                foreach ( string line in lines )
                {
                    // The first empty line ends parsing: the empty string after a trailing newline
                    // stops the loop, and lines after any blank line are never read.
                    if ( string.IsNullOrEmpty( line ) )
                    {
                        break;
                    }

                    string[] entries = line.Split( new[] { "," }, StringSplitOptions.None );
                    var rect = new Rect( );
                    int scaledSize = 0;
                    int charCode = 0;

                    rect.x = float.Parse( entries[1] );
                    rect.y = float.Parse( entries[2] );
                    rect.width = float.Parse( entries[3] );
                    rect.height = float.Parse( entries[4] );
                    scaledSize = int.Parse( entries[5] );
                    charCode = int.Parse( entries[6] );
                    if ( entries[0] != null )
                    {
                        StoredElements.Add( new AtlasItem
                        {
                            Name = entries[0],
                            rect = rect,
                            scaledSize = scaledSize,
                            charCode = charCode,
                            Atlas = this
                        } );
                    }
                }
                // Runs only after a fresh parse, not when StoredElements already had entries.
                AtlasManager.Save();
            }

            elements = new Dictionary<string, AtlasItem>( );
            for ( int i = 0; i < StoredElements.Count; i++ )
            {
                // The back-reference is NonSerialized, so it is restored here on every rebuild.
                StoredElements[ i ].Atlas = this;
                elements[ StoredElements[ i ].Name ] = StoredElements[ i ];
            }

        }

    }

    [Serializable]
    public class AtlasItem
    {
        public const int TYPE_TEXTURE = 0;
        public const int TYPE_FONT = 1;

        public string Name;
        [NonSerialized]
        public Atlas Atlas;
        public Rect rect;
        public int scaledSize;
        public int charCode;
        public Rect border;

        public bool IsFont
        {
            get
            {
                // A charCode of zero or less marks an image item; any positive code marks a font
                // glyph.
                return charCode > 0;
            }
        }

        public AtlasItem()
        {
        }
    }

    public class FontCharacter
    {
        public int id;
        public int x;
        public int y;
        public int width;
        public int height;
        public int xoffset;
        public int yoffset;
        public int xadvance;

        /// <summary>
        /// Scans for the first space after an '=' and parses the characters between them. In "char
        /// id=65 x=10 ", the '=' at index 7 and the space at index 10 give 65 and set nextpos to
        /// 10. With no such space it returns 0 and leaves nextpos unchanged.
        /// </summary>
        public static int GetNextInt( string s, ref int nextpos )
        {
            int result = 0;

            char[] entries = s.ToCharArray();

            int pos = -1;

            for ( int i = 0; i < entries.Length; i++ )
            {
                if ( entries[ i ].Equals( '=' ) )
                {
                    pos = i + 1;
                }

                if ( pos > -1 && entries[ i ].Equals( ' ' ) )
                {
                    nextpos = i;
                    return Convert.ToInt32( s.Substring( pos, i - pos ) );
                }
            }
            return result;
        }

        public static FontCharacter CreateFromLine( string s )
        {
            FontCharacter fc = new FontCharacter();
            int nextpos = 0;
            fc.id = GetNextInt( s, ref nextpos );

            // Cutting the string at the last space makes the next scan meet the following field's
            // '='. Fields must appear in the order id, x, y, width, height, xoffset, yoffset,
            // xadvance, and the last value needs a trailing space or it reads as 0.
            string ss = s.Substring( nextpos );
            fc.x = GetNextInt( ss, ref nextpos );

            ss = ss.Substring( nextpos );
            fc.y = GetNextInt( ss, ref nextpos );

            ss = ss.Substring( nextpos );
            fc.width = GetNextInt( ss, ref nextpos );

            ss = ss.Substring( nextpos );
            fc.height = GetNextInt( ss, ref nextpos );

            ss = ss.Substring( nextpos );
            fc.xoffset = GetNextInt( ss, ref nextpos );

            ss = ss.Substring( nextpos );
            fc.yoffset = GetNextInt( ss, ref nextpos );

            ss = ss.Substring( nextpos );
            fc.xadvance = GetNextInt( ss, ref nextpos );

            return fc;
        }
    }

    public class FontInfo
    {
        public Texture2D fontTexture;
        public List<FontCharacter> Characters = new List<FontCharacter>( );
        public int maxHeight;

        public FontInfo()
        {
        }

        public FontInfo( Texture2D texture, string file )
        {
            fontTexture = texture;
            Characters = GetCharacterInfo( file );
            maxHeight = GetMaxHeight( Characters );
        }

        public static List<FontCharacter> GetCharacterInfo( string file )
        {
            List<FontCharacter> result = new List<FontCharacter>( );
            List<string> data = FileHelper.GetLinesFromFile( file );
            // Skips the first four lines; every later line, even a blank one, becomes a
            // FontCharacter, with all fields 0 when it has no key=value pairs.
            for ( int i = 4; i < data.Count; i++ )
            {
                result.Add( FontCharacter.CreateFromLine( data[ i ] ) );
            }

            return result;
        }

        /// <summary>
        /// Returns the largest height plus yoffset, or 0 for an empty list; heights 20 and 18 with
        /// yoffsets 4 and 8 give 26.
        /// </summary>
        public static int GetMaxHeight( List<FontCharacter> list )
        {
            int result = 0;
            for ( int i = 0; i < list.Count; i++ )
            {
                if ( result < list[ i ].height + list[ i ].yoffset )
                {
                    result = list[ i ].height + list[ i ].yoffset;
                }
            }
            return result;
        }

        /// <summary>
        /// id is an index into Characters, not the glyph's id field. Rows are filled bottom-up:
        /// with maxHeight 30, height 20 and yoffset 4, empty is 6, so rows 0–5 get a SetAlpha(0)
        /// colour, rows 6–25 the glyph and rows 26–29 SetAlpha(0) again. The source row is measured
        /// from fontTexture.height because font y counts from the top while GetPixel counts from
        /// the bottom. Apply uploads the pixel changes.
        /// </summary>
        public static Texture2D GetCorrectTexture( FontInfo fi, int id )
        {
            var result = new Texture2D( fi.Characters[ id ].width, fi.maxHeight );
            int empty = fi.maxHeight - fi.Characters[ id ].height - fi.Characters[ id ].yoffset;

            for ( int x = 0; x < fi.Characters[ id ].width; x++ )
            {
                for ( int y = 0; y < empty; y++ )
                {
                    result.SetPixel( x, y, Color.red.SetAlpha( 0 ) );
                }
            }

            for ( int x = 0; x < fi.Characters[ id ].width; x++ )
            {
                for ( int y = 0; y < fi.Characters[ id ].height; y++ )
                {
                    result.SetPixel( x, y + empty, fi.fontTexture.GetPixel( x + fi.Characters[ id ].x, y + ( fi.fontTexture.height - fi.Characters[ id ].y - fi.Characters[ id ].height ) ) );
                }
            }

            for ( int x = 0; x < fi.Characters[ id ].width; x++ )
            {
                for ( int y = 0; y < fi.Characters[ id ].yoffset; y++ )
                {
                    result.SetPixel( x, y + fi.Characters[ id ].height + empty, Color.green.SetAlpha( 0 ) );
                }
            }
            result.Apply();

            return result;
        }
    }

    public class ThreadData
    {
        public int core;
        public int start;
        public int end;

        public ThreadData()
        {
        }

        public ThreadData( int s, int e )
        {
            start = s;
            end = e;
        }
    }
}
