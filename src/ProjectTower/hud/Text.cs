/*
 * Draws text, icons and numbers from one shared texture atlas through SpriteTools.sprite, plus a
 * SpriteFont for characters at or above CHAR_JPN. Init must set the static texture before any draw
 * call. Every draw method lays out glyphs by moving a running loc.X by GetLength widths times the
 * scale. GetSpecialRect finds atlas cells for characters from CHAR_FIRST_SPECIAL up. The string
 * drawers first turn bracket tags such as "[a]" into icon characters, changing the caller's
 * StringBuilder in place. The number drawers emit digits least significant first, moving leftwards
 * from a right edge.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ProjArrow;

namespace ProjectTower.hud {
	public class Text {
		/// <summary>
		/// Shared glyph atlas that every Draw method samples; null until one of the Init overloads
		/// runs.
		/// </summary>
		public static Texture2D texture;
		/// <summary>
		/// Font used only for characters whose code is at or above CHAR_JPN. It must be assigned
		/// before DrawText meets such a character.
		/// </summary>
		public static SpriteFont jpTextTex;
		public static int language;
		
		public static int LANGUAGE_EURO = 0;
		public static int LANGUAGE_JAPAN = 1;
		
		public const int ALIGN_LEFT = 0;
		public const int ALIGN_CENTER = 1;
		public const int ALIGN_RIGHT = 2;
		public const int PLUS_NONE = 0;
		public const int PLUS_PLUS = 1;
		public const int PLUS_FOLLOWERS = 2;
		public const int PLUS_LEVEL = 3;
		/// <summary>
		/// Characters in this private range stand for icons. GetSpecialRect maps each one to an
		/// atlas cell and GetLength gives most of them an advance of 50.
		/// </summary>
		public const char CHAR_DPAD_LEFT='ȶ';
		public const char CHAR_DPAD_RIGHT='ȷ';
		public const char CHAR_DPAD_UP='ȸ';
		public const char CHAR_DPAD_DOWN='ȹ';
		public const char CHAR_LT='Ⱥ';
		public const char CHAR_RT='Ȼ';
		public const char CHAR_LB='ȼ';
		public const char CHAR_RB='Ƚ';
		public const char CHAR_X='Ⱦ';
		public const char CHAR_Y='ȿ';
		public const char CHAR_A='+';
		public const char CHAR_B='Ɂ';
		public const char CHAR_BACK='ɂ';
		public const char CHAR_START='Ƀ';
		public const char CHAR_STRENGTH='Ʉ';
		public const char CHAR_DEFENSE='Ʌ';
		public const char CHAR_SPEED='Ɇ';
		public const char CHAR_ANARCHI='ɇ';
		public const char CHAR_HP='Ɉ';
		public const char CHAR_MP='ɉ';
		public const char CHAR_FIRE='Ɋ';
		public const char CHAR_LIGHTNING='ɋ';
		public const char CHAR_POISON='Ɍ';
		public const char CHAR_ACID='ɍ';
		public const char CHAR_DEF_FIRE='Ɏ';
		public const char CHAR_DEF_LIGHTNING='ɐ';
		public const char CHAR_DEF_POISON='ɑ';
		public const char CHAR_DEF_ACID='ɒ';
		public const char CHAR_LEECH='ɓ';
		public const char CHAR_KNOCKBACK='ɔ';
		public const char CHAR_PIERCING='ɕ';
		public const char CHAR_WOUNDING='ɏ';
		public const char CHAR_ICE='ɖ';
		public const char CHAR_DARK_FIRE='ɗ';
		public const char CHAR_CRIPPLING='ɘ';
		public const char CHAR_CRITS='ə';
		
		/// <summary>
		/// Characters from this code (160) upward get their source rectangle from GetSpecialRect
		/// instead of the plain 96-pixel grid.
		/// </summary>
		private const char CHAR_FIRST_SPECIAL = (char)160;
		/// <summary>
		/// Characters with codes of 12000 and up skip the atlas and are drawn with jpTextTex.
		/// </summary>
		private const int CHAR_JPN = 12000;
		/// <summary>
		/// Horizontal advance per jpTextTex character before scaling. GetStringSpace uses the same
		/// value, so measured and drawn widths agree.
		/// </summary>
		private const float JPN_CHAR_BLOCK = 40f;
		private const float JPN_SCALE = 0.84f;
		private const float JPN_ORIG_Y = 21f;
		
		/// <summary>
		/// Either overload must run before drawing. This one takes a texture that is already
		/// loaded.
		/// </summary>
		public static void Init( Texture2D _texture ) {
			texture = _texture;
		}
		
		/// <summary>
		/// Loads the atlas from the content path "gfx/text" through the given ContentManager.
		/// </summary>
		internal static void Init( ContentManager Content ) {
			texture = Content.Load<Texture2D>( "gfx/text" );
        }

		/// <summary>
		/// Maps a special character to a 64x64 atlas cell through a row index. Indices under 100
		/// fall in an icon block: eight columns starting at x=512, from y=0. Indices of 100 and up
		/// fall in a block that starts at y=1024, with sixteen columns from x=0.
		/// </summary>
		private static Rectangle GetSpecialRect(char c) {
			int row = -1;
			switch(c) {
				case CHAR_DPAD_DOWN:
					row = 0;
					break;
				case CHAR_DPAD_LEFT:
					row = 1;
					break;
				case CHAR_DPAD_UP:
					row = 2;
					break;
				case CHAR_DPAD_RIGHT:
					row = 3;
					break;
				case CHAR_LT:
					row = 4;
					break;
				case CHAR_RT:
					row = 5;
					break;
				case CHAR_LB:
					row = 6;
					break;
				case CHAR_RB:
					row = 7;
					break;
				case CHAR_BACK:
					row = 8;
					break;
				case CHAR_START:
					row = 9;
					break;
				case CHAR_X:
					row = 10;
					break;
				case CHAR_Y:
					row = 11;
					break;
				case CHAR_A:
					row = 12;
					break;
				case CHAR_B:
					row = 13;
					break;
				case CHAR_STRENGTH:
					row = 16;
					break;
				case CHAR_DEFENSE:
					row = 17;
					break;
				case CHAR_SPEED:
					row = 18;
					break;
				case CHAR_ANARCHI:
					row = 19;
					break;
				case CHAR_HP:
					row = 20;
					break;
				case CHAR_MP:
					row = 21;
					break;
				case CHAR_FIRE:
					row = 22;
					break;
				case CHAR_LIGHTNING:
					row = 23;
					break;
				case CHAR_POISON:
					row = 24;
					break;
				case CHAR_ACID:
					row = 25;
					break;
				case CHAR_DEF_FIRE:
					row = 26;
					break;
				case CHAR_DEF_LIGHTNING:
					row = 27;
					break;
				case CHAR_DEF_POISON:
					row = 28;
					break;
				case CHAR_DEF_ACID:
					row = 29;
					break;
				case CHAR_LEECH:
					row = 30;
					break;
				case CHAR_KNOCKBACK:
					row = 31;
					break;
				case CHAR_PIERCING:
					row = 32;
					break;
				case CHAR_WOUNDING:
					row = 33;
					break;
				case CHAR_ICE:
					row = 34;
					break;
				case CHAR_DARK_FIRE:
					row = 35;
					break;
				case CHAR_CRIPPLING:
					row = 36;
					break;
				case CHAR_CRITS:
					row = 37;
					break;
				case '¡':
					row = 100;
					break;
				case '¿':
					row = 101;
					break;
				case '«':
					row = 102;
					break;
				case '»':
					row = 103;
					break;
				case 'Ñ':
					row = 104;
					break;
				case 'ñ':
					row = 105;
					break;
				case 'Ç':
					row = 106;
					break;
				case 'ç':
					row = 107;
					break;
				case 'ß':
					row = 108;
					break;
				case 'À':
					row = 116;
					break;
				case 'Á':
					row = 117;
					break;
				case 'Â':
					row = 118;
					break;
				case 'Ã':
					row = 119;
					break;
				case 'Ä':
					row = 120;
					break;
				case 'Æ':
					row = 121;
					break;
				case 'È':
					row = 122;
					break;
				case 'É':
					row = 123;
					break;
				case 'Ê':
					row = 124;
					break;
				case 'Ë':
					row = 126;
					break;
				case 'Ì':
					row = 127;
					break;
				case 'Í':
					row = 128;
					break;
				case 'Î':
					row = 129;
					break;
				case 'Ï':
					row = 131;
					break;
				case 'Ò':
					row = 132;
					break;
				case 'Ó':
					row = 133;
					break;
				case 'Ô':
					row = 134;
					break;
				case 'Õ':
					row = 135;
					break;
				case 'Ö':
					row = 136;
					break;
				case 'Œ':
					row = 137;
					break;
				case 'Ù':
					row = 138;
					break;
				case 'Ú':
					row = 139;
					break;
				case 'Û':
					row = 140;
					break;
				case 'Ü':
					row = 142;
					break;
				case 'Ý':
					row = 143;
					break;
				case 'Ÿ':
					row = 144;
					break;
				case 'à':
					row = 148;
					break;
				case 'á':
					row = 149;
					break;
				case 'â':
					row = 150;
					break;
				case 'ã':
					row = 151;
					break;
				case 'ä':
					row = 152;
					break;
				case 'æ':
					row = 153;
					break;
				case 'è':
					row = 154;
					break;
				case 'é':
					row = 155;
					break;
				case 'ê':
					row = 156;
					break;
				case 'ë':
					row = 158;
					break;
				case 'ì':
					row = 159;
					break;
				case 'í':
					row = 160;
					break;
				case 'î':
					row = 161;
					break;
				case 'ï':
					row = 163;
					break;
				case 'ò':
					row = 164;
					break;
				case 'ó':
					row = 165;
					break;
				case 'ô':
					row = 166;
					break;
				case 'õ':
					row = 167;
					break;
				case 'ö':
					row = 168;
					break;
				case 'œ':
					row = 169;
					break;
				case 'ù':
					row = 170;
					break;
				case 'ú':
					row = 171;
					break;
				case 'û':
					row = 172;
					break;
				case 'ü':
					row = 174;
					break;
				case 'ý':
					row = 175;
					break;
				case 'ÿ':
					row = 176;
					break;
				default:
					// Cyrillic letters from U+0401 to U+045F get consecutive indices from 180. For
					// example, U+0401 gives 180, which is cell 80 of the lower block: column 0,
					// row 5, so the rectangle is (0,1344).
					if(c>='\u0401'&&c<='\u045F') {
						row = c-'\u0401'+180;
					}
					break;
			}
			// The non-breaking space (code 160, equal to CHAR_FIRST_SPECIAL) always gets the
			// top-left cell, whatever row was set above.
			if(c=='\u00A0') {
				return new Rectangle(0,0,64,64);
			}
			if(row>=100) {
				// Example: 'À' has index 116, which is 16 after subtracting 100. That gives column
				// 16%16=0 and row 16/16=1, so the rectangle is (0,1088,64,64).
				return new Rectangle((row-100)%16*64,1024+(row-100)/16*64,64,64);
			} else {
				// Example: CHAR_LT has index 4, so x=4*64+512=768 and y=0. CHAR_STRENGTH has index
				// 16, which gives (512,128).
				return new Rectangle(row%8*64+512,row/8*64,64,64);
			}
		}
		
		
		/// <summary>
		/// Width that DrawRunes uses. There is one glyph per pair of characters, rounded up and
		/// capped at 4, and each glyph advances 56 units. "abcde" gives 3 glyphs, so the width is
		/// 168*size.
		/// </summary>
		public static float GetRuneSpace(StringBuilder s, float size) {
			int len = 0;
			for(int j=0;j<s.Length;j+=2) {
				len++;
			}
			if(len>4) len = 4;
			return len*56f*size;
		}
		
		/// <summary>
		/// Draws one rune glyph for each pair of characters, up to four. The cap and the alignment
		/// offsets match GetRuneSpace: half that width for ALIGN_CENTER, all of it for ALIGN_RIGHT.
		/// </summary>
		public static void DrawRunes(StringBuilder s, Vector2 loc, Color color, float size, int align) {
			int len = 0;
			int i;
			for(int j=0;j<s.Length;j+=2) {
				len++;
			}
			if(len>4) len = 4;
			switch(align) {
				case ALIGN_CENTER:
					loc.X -= len*28f*size;
					break;
				case ALIGN_RIGHT:
					loc.X -= len*56f*size;
					break;
				default:
					break;
			}
			// The glyph index is the sum of the pair's character codes modulo 16. An odd final
			// character uses its own code. Example: "ab" gives 97+98=195, and 195%16=3.
			for(int j=0;j<s.Length;j+=2) {
				i = s[j];
				if(j<s.Length-1) {
					i += s[j+1];
				}
				i %= 16;
				// Punctuation as the first character of a pair replaces the hashed index with
				// fixed cells 16 to 20. These lie in the rows after the 16 hashed cells.
				switch(s[j]) {
					case '.':
						i = 17;
						break;
					case ',':
						i = 18;
						break;
					case ':':
						i = 16;
						break;
					case '!':
						i = 20;
						break;
					case '?':
						i = 19;
						break;
					default:
						break;
				}
				// The rune cells sit at x from 512 and y from 832 in 8 columns. Index 3 gives
				// (704,832) and index 17 gives (576,960).
				Rectangle r = new Rectangle(512+i%8*64,832+i/8*64,64,64);
				SpriteTools.sprite.Draw(texture,loc,r,color,0F,new Vector2(0f,32f),size,SpriteEffects.None,1f);
				loc.X += size*56f;
				// Returns after drawing the pair at j=6, the fourth glyph, so at most four are
				// drawn, as the len cap assumes.
				if(j>4) return;
			}
		}
		
		//This is REALLY slow! avoid calling this every frame
		public static void DrawText(StringBuilder s, Vector2 loc, Color color, float size, int align) {
			int c;
			bool colortype;
			// Every string drawer shrinks the caller's size by 0.8 before measuring or drawing.
			// Widths from GetStringSpace therefore use the reduced size.
			size *= .8f;
			// The offset is measured before bracket tags are replaced. GetStringSpace counts a tag
			// by its own rule, not by the icon width.
			switch(align) {
				case ALIGN_CENTER:
					loc.X -= GetStringSpace(s, size)*.5f;
					break;
				case ALIGN_RIGHT:
					loc.X -= GetStringSpace(s, size);
					break;
				default:
					break;
			}
			
			// At the first '[' found, every tag is replaced across the whole builder, then the
			// scan stops. The caller's StringBuilder keeps the icon characters afterwards, so
			// later calls find no tags to replace. A '[' among the last two characters is not
			// checked.
			for(c=0;c<s.Length-2;c++) {
				if(s[c]=='[') {
					s.Replace("[a]",""+CHAR_A);
					s.Replace("[b]",""+CHAR_B);
					s.Replace("[x]",""+CHAR_X);
					s.Replace("[y]",""+CHAR_Y);
					s.Replace("[lt]",""+CHAR_LT);
					s.Replace("[rt]",""+CHAR_RT);
					s.Replace("[lb]",""+CHAR_LB);
					s.Replace("[rb]",""+CHAR_RB);
					s.Replace("[dl]",""+CHAR_DPAD_LEFT);
					s.Replace("[dr]",""+CHAR_DPAD_RIGHT);
					s.Replace("[du]",""+CHAR_DPAD_UP);
					s.Replace("[dd]",""+CHAR_DPAD_DOWN);
					s.Replace("[k]",""+CHAR_BACK);
					s.Replace("[s]",""+CHAR_START);
					break;
				}
			}
			
			// Each character advances loc.X by its own width, so glyphs are placed one after
			// another from the aligned start.
			for(c=0;c<s.Length;c++) {
				if(s[c]>=CHAR_JPN) {
					SpriteTools.sprite.DrawString(jpTextTex,s[c].ToString(),loc,color,0f,new Vector2(0f,JPN_ORIG_Y),size*JPN_SCALE,SpriteEffects.None,1f);
					loc.X += JPN_CHAR_BLOCK*size;
				} else {
					colortype = false;
					// CHAR_A is '+', so every '+' is drawn white, keeping only the caller's alpha,
					// and is not tinted.
					if(s[c]=='+') colortype = true;
					// Ordinary characters use an 8-column grid of 96-pixel cells indexed from code
					// 32. For example, 'A' (65) is cell 33, which is column 1, row 4, giving
					// (96,384). The 0.66 scale then draws that cell at about 63 pixels per size
					// unit.
					Rectangle r = new Rectangle((s[c]-32)%8*96,((s[c]-32)/8)*96,96,96);
					if(s[c]>=CHAR_FIRST_SPECIAL) {
						r = GetSpecialRect(s[c]);
					}
					SpriteTools.sprite.Draw(texture,loc,r,(colortype) ? new Color(255,255,255,(int)color.A) : color,0f,new Vector2(0f,32f),size*.66f,SpriteEffects.None,1f);
					loc.X += GetLength(s[c])*size;
				}
			}
		}
		
		/// <summary>
		/// Replaces every lower-case a, e, i, o and u in the builder with one accented form per
		/// vowel, chosen at random through ProjArrow.Rand. If a random value matches no case, that
		/// vowel stays unchanged. The same builder is changed and returned.
		/// </summary>
		public static StringBuilder EuroTestify(StringBuilder s) {
			switch(ProjArrow.Rand.GetRandomInt(0,5)) {
				case 0:
					s.Replace('a','à');
					break;
				case 1:
					s.Replace('a','á');
					break;
				case 2:
					s.Replace('a','â');
					break;
				case 3:
					s.Replace('a','ã');
					break;
				case 4:
					s.Replace('a','ä');
					break;
				default:
					break;
			}
			switch(ProjArrow.Rand.GetRandomInt(0,4)) {
				case 0:
					s.Replace('e','è');
					break;
				case 1:
					s.Replace('e','é');
					break;
				case 2:
					s.Replace('e','ê');
					break;
				case 3:
					s.Replace('e','ë');
					break;
				default:
					break;
			}
			switch(ProjArrow.Rand.GetRandomInt(0,4)) {
				case 0:
					s.Replace('i','ì');
					break;
				case 1:
					s.Replace('i','í');
					break;
				case 2:
					s.Replace('i','î');
					break;
				case 3:
					s.Replace('i','ï');
					break;
				default:
					break;
			}
			switch(ProjArrow.Rand.GetRandomInt(0,5)) {
				case 0:
					s.Replace('o','ò');
					break;
				case 1:
					s.Replace('o','ó');
					break;
				case 2:
					s.Replace('o','ô');
					break;
				case 3:
					s.Replace('o','õ');
					break;
				case 4:
					s.Replace('o','ö');
					break;
				default:
					break;
			}
			switch(ProjArrow.Rand.GetRandomInt(0,4)) {
				case 0:
					s.Replace('u','ù');
					break;
				case 1:
					s.Replace('u','ú');
					break;
				case 2:
					s.Replace('u','û');
					break;
				case 3:
					s.Replace('u','ü');
					break;
				default:
					break;
			}

			return s;
		}
		
		//This is REALLY slow! avoid calling this every frame
		public static void DrawText(StringBuilder s, Vector2 loc, Color color, float size, int align, float maxLen) {
			int c;
			float len;
			size *= .8f;
			// An empty string, or one whose total width is zero or less, draws nothing.
			len = GetStringSpace(s,size);
			if(len<=0) return;
			// The horizontal squeeze factor is limited to 1, so text is only narrowed, never
			// widened. Example: width 300 and maxLen 150 give 0.5. Every glyph is then drawn at
			// half its width and advances by half.
			float modifier = maxLen/len;
			if(modifier>1) modifier = 1;
			switch(align) {
				case ALIGN_CENTER:
					loc.X -= len*.5f*modifier;
					break;
				case ALIGN_RIGHT:
					loc.X -= len*modifier;
					break;
				default:
					break;
			}
			
			// Tags are replaced after measuring, as in the other DrawText. The width that sets
			// modifier therefore comes from the tag rule in GetStringSpace.
			for(c=0;c<s.Length-2;c++) {
				if(s[c]=='[') {
					s.Replace("[a]",""+CHAR_A);
					s.Replace("[b]",""+CHAR_B);
					s.Replace("[x]",""+CHAR_X);
					s.Replace("[y]",""+CHAR_Y);
					s.Replace("[lt]",""+CHAR_LT);
					s.Replace("[rt]",""+CHAR_RT);
					s.Replace("[lb]",""+CHAR_LB);
					s.Replace("[rb]",""+CHAR_RB);
					s.Replace("[dl]",""+CHAR_DPAD_LEFT);
					s.Replace("[dr]",""+CHAR_DPAD_RIGHT);
					s.Replace("[du]",""+CHAR_DPAD_UP);
					s.Replace("[dd]",""+CHAR_DPAD_DOWN);
					s.Replace("[k]",""+CHAR_BACK);
					s.Replace("[s]",""+CHAR_START);
					break;
				}
			}
			
			for(c=0;c<s.Length;c++) {
				if(s[c]>=CHAR_JPN) {
					// The SpriteFont scale becomes a vector, so only x is squeezed and the height
					// stays size*JPN_SCALE.
					SpriteTools.sprite.DrawString(jpTextTex,s[c].ToString(),loc,color,0f,new Vector2(0f,JPN_ORIG_Y),size*JPN_SCALE*new Vector2(modifier,1),SpriteEffects.None,1f);
					loc.X += JPN_CHAR_BLOCK*size*modifier;
				} else {
					Rectangle r = new Rectangle((s[c]-32)%8*96,((s[c]-32)/8)*96,96,96);
					if(s[c]>=CHAR_FIRST_SPECIAL) {
						r = GetSpecialRect(s[c]);
					}
					// Special characters from the icon block (x from 512, y below 1024) are drawn
					// white with the caller's alpha, so icons keep their own colors. ASCII glyphs
					// and the other blocks take the tint.
					SpriteTools.sprite.Draw(texture,loc,r,(s[c]>=CHAR_FIRST_SPECIAL&&r.X>=512&&r.Y<1024) ? new Color(255,255,255,(int)color.A) : color,0f,new Vector2(0f,32f),size*new Vector2(modifier,1)*.66f,SpriteEffects.None,1f);
					loc.X += GetLength(s[c])*size*modifier;
				}
			}
		}
		
		/// <summary>
		/// Draws the digits right to left from the least significant one. ALIGN_LEFT first moves
		/// loc right by the full width and ALIGN_CENTER by half of it. With ALIGN_RIGHT, loc is the
		/// right edge. Negative values draw nothing.
		/// </summary>
		public static void DrawScore(int s, Vector2 loc, Color color, float size, int align) {
			int s2;
			int i;
			char cc;
			size *= .8f;
			// Only ALIGN_LEFT and ALIGN_CENTER need this pre-pass. It adds each digit's width, or
			// half of it for center, so the right-to-left loop below ends where the number should
			// start.
			if(align!=ALIGN_RIGHT) {
				s2 = s;
				while(s2>0) {
					i = s2%10;
					cc = (char)(i+48);
					loc.X += GetLength(cc)*size*((align==ALIGN_LEFT) ? 1 : .5f);
					s2 /= 10;
				}
			}
			// For zero the pre-pass added nothing. Only ALIGN_RIGHT steps back by the width of
			// '0'; the other alignments draw the glyph starting at loc itself.
			if(s==0) {
				i = s%10;
				cc = (char)(i+48);
				Rectangle r = new Rectangle((cc-32)%8*64,((cc-32)/8)*64,60,64);
				if(align==ALIGN_RIGHT) {
					loc.X -= GetLength(cc)*size;
				}
				SpriteTools.sprite.Draw(texture,loc,r,color,0F,new Vector2(0f,32f),size,SpriteEffects.None,1f);
			} else {
			// Digits use a 64-pixel grid cropped to 60 wide. For example, '7' (55) is cell 23,
			// which is column 7, row 2, giving (448,128,60,64).
			while(s>0) {
				i = s%10;
				cc = (char)(i+48);	
				Rectangle r = new Rectangle((cc-32)%8*64,((cc-32)/8)*64,60,64);
				loc.X -= GetLength(cc)*size;
				SpriteTools.sprite.Draw(texture,loc,r,color,0F,new Vector2(0f,32f),size,SpriteEffects.None,1f);
				s /= 10;
			}}
		}
		
		/// <summary>
		/// Draws f with one decimal, truncated rather than rounded, right-aligned so that loc is
		/// the right edge. Example: 12.37 gives pt=123, so the calls draw "3", ".", "2", "1" moving
		/// left, which reads "12.3".
		/// </summary>
		public static void DrawScore(float f, Vector2 loc, Color color, float size, int align) {
			int s = (int)f;
			int pt = (int)(f*10);
			size *= .8f;
			// Each DrawCharacter call returns the left edge of the glyph it drew. That edge
			// becomes the right edge for the next glyph.
			loc = DrawCharacter(pt%10, loc, color, size, ALIGN_RIGHT);
			loc = DrawCharacter('.', loc, color, size, ALIGN_RIGHT);
			if(s==0) {
				loc = DrawCharacter(0, loc, color, size, ALIGN_RIGHT);
			} else {
				while(s>0) {
					loc = DrawCharacter(s%10, loc, color, size, ALIGN_RIGHT);
					s /= 10;
				}
			}
		}
		
		/// <summary>
		/// Lays out "s/total" right to left with loc as the right edge. total is drawn first, then
		/// '/', then s. Example: s=3 and total=10 draw 0, 1, /, 3, which reads "3/10". Zero values
		/// still draw a single '0'.
		/// </summary>
		public static void DrawFraction(int s, int total, Vector2 loc, Color color, float size) {
			size *= .8f;
			if(total==0) {
				loc = DrawCharacter(0, loc, color, size, ALIGN_RIGHT);
			} else {
				while(total>0) {
					loc = DrawCharacter(total%10, loc, color, size, ALIGN_RIGHT);
					total /= 10;
				}
			}
			loc = DrawCharacter('/', loc, color, size, ALIGN_RIGHT);
			if(s==0) {
				loc = DrawCharacter(0, loc, color, size, ALIGN_RIGHT);
			} else {
				while(s>0) {
					loc = DrawCharacter(s%10, loc, color, size, ALIGN_RIGHT);
					s /= 10;
				}
			}
		}
		
		/// <summary>
		/// Same layout as the integer DrawFraction, but each value has one truncated decimal.
		/// Example: s=2.5 and total=10 read "2.5/10.0".
		/// </summary>
		public static void DrawFraction(float s, float total, Vector2 loc, Color color, float size) {
			int t = (int)total;
			int tt = (int)(total*10);
			int ss = (int)s;
			int sss = (int)(s*10);
			size *= .8f;
			loc = DrawCharacter(tt%10, loc, color, size, ALIGN_RIGHT);
			loc = DrawCharacter('.', loc, color, size, ALIGN_RIGHT);
			if(t==0) {
				loc = DrawCharacter(0, loc, color, size, ALIGN_RIGHT);
			} else {
				while(t>0) {
					loc = DrawCharacter(t%10, loc, color, size, ALIGN_RIGHT);
					t /= 10;
				}
			}
			loc = DrawCharacter('/', loc, color, size, ALIGN_RIGHT);
			loc = DrawCharacter(sss%10, loc, color, size, ALIGN_RIGHT);
			loc = DrawCharacter('.', loc, color, size, ALIGN_RIGHT);
			if(ss==0) {
				loc = DrawCharacter(0, loc, color, size, ALIGN_RIGHT);
			} else {
				while(ss>0) {
					loc = DrawCharacter(ss%10, loc, color, size, ALIGN_RIGHT);
					ss /= 10;
				}
			}
		}
		
		/// <summary>
		/// Turns a digit value into its character by adding 48, the code of '0'. This is meant for
		/// values 0 to 9.
		/// </summary>
		public static Vector2 DrawCharacter(int c, Vector2 loc, Color color, float size, int align) {
			return DrawCharacter((char)(c+48), loc, color, size, align);
		}
		
		/// <summary>
		/// Returns the left edge of the drawn character. With ALIGN_RIGHT, callers chain calls to lay
		/// text out leftwards. The column uses c%8, which equals (c-32)%8 because 32 is a multiple
		/// of 8.
		/// </summary>
		public static Vector2 DrawCharacter(char c, Vector2 loc, Color color, float size, int align) {
			Vector2 pass = loc;
			Rectangle r;
			if(align==ALIGN_RIGHT) {
				pass.X -= GetLength(c)*size;
			}
			if(align==ALIGN_CENTER) {
				pass.X -= GetLength(c)*size*.5f;
			}
			// Example: '/' (47) gives column 47%8=7, so x=448, and row (47-32)/8=1, so y=64.
			r = new Rectangle((c%8)*64,((c-32)/8)*64,64,64);
			SpriteTools.sprite.Draw(texture,pass,r,color,0F,new Vector2(0f,32f),size,SpriteEffects.None,1f);
			return pass;
		}
		
		/// <summary>
		/// A digit-only version of the width-limited DrawText. It measures with
		/// GetStringSpace(int), squeezes horizontally by modifier and draws from the same 96-pixel
		/// grid at a 0.66 scale.
		/// </summary>
		public static void DrawScore(int s, Vector2 loc, Color color, float size, int align, float maxLen) {
			int s2;
			int i;
			char cc;
			size *= .8f;
			s2 = s;
			float tlen = GetStringSpace(s2,size);
			if(tlen<=0) return;
			float modifier = maxLen/tlen;
			if(modifier>1) modifier = 1;
			if(align!=ALIGN_RIGHT) {
				// Like the plain DrawScore, this moves loc to the right edge first, by the full
				// width for left alignment or half of it for center. Here the shift is squeezed.
				loc.X += tlen*((align==ALIGN_LEFT) ? 1f : .5f)*modifier;
			}
			if(s==0) {
				i = s%10;
				cc = (char)(i+48);
				Rectangle r = new Rectangle((cc-32)%8*96,((cc-32)/8)*96,96,96);
				loc.X -= GetLength(cc)*size*modifier;
				SpriteTools.sprite.Draw(texture,loc,r,color,0F,new Vector2(0f,32f),new Vector2(size*modifier,size)*.66f,SpriteEffects.None,1f);
			} else {
			while(s>0) {
				i = s%10;
				cc = (char)(i+48);	
				Rectangle r = new Rectangle((cc-32)%8*96,((cc-32)/8)*96,96,96);
				loc.X -= GetLength(cc)*size*modifier;
				SpriteTools.sprite.Draw(texture,loc,r,color,0F,new Vector2(0f,32f),new Vector2(size*modifier,size)*.66f,SpriteEffects.None,1f);
				s /= 10;
			}}
		}
		
		//This does NOT include the length of special characters
		private static float GetStringSpace(int s, float size) {
			float ret = 0f;
			// Adds up the widths of the digits in s. Zero counts as one '0'. Example: 120 gives
			// 26+28+17=71 times size. A negative s adds nothing, so the width-limited DrawScore
			// returns without drawing.
			if(s==0) return GetLength('0')*size;
			while(s>0) {
				int i = s%10;
				char cc = (char)(i+48);
				ret += GetLength(cc)*size;
				s /= 10;
			}
			return ret;
		}
		
		public static void DrawDamage(int s, Vector2 loc, Color color, Vector2 size) {
			DrawDamage( s, loc, color, size, PLUS_NONE );
		}

		/// <summary>
		/// Draws a number centered on loc, using a separate set of digit glyphs, with optional
		/// suffix icons after it. plus takes one of the PLUS_ constants. The Vector2 size lets x
		/// and y scale separately. The widths still come from the plain digits.
		/// </summary>
		public static void DrawDamage(int s, Vector2 loc, Color color, Vector2 size, int plus) {
			size *= .8f;
			int s2;
			int i, cp;
			char cc;
			// Moves loc right by half the total width, so the leftward digit loop below centers
			// the number on the original loc.
			for(s2=s;s2>0;s2/=10) {
				i = s2%10;
				cc = (char)(i+48);
				loc.X += GetLength(cc)*size.X*.5f;
			}
			cp = 88;
			while(s>0) {
				i = s%10;
				cc = (char)(i+48);	
				loc.X -= GetLength(cc)*size.X;
				cp = 88;
				if(plus>1) cp+=11;
				// The digit glyph is shifted 88 codes past the plain digit, or 99 when plus is
				// above 1. Example: 5 with plus 0 gives code 141, cell 109, which is (320,832).
				// With plus 2 it gives code 152, cell 120, which is (0,960).
				cc = (char)(i+48+cp);
				Rectangle r = new Rectangle((cc-32)%8*64,((cc-32)/8)*64,64,64);
				SpriteTools.sprite.Draw(texture,loc,r,color,0F,new Vector2(0f,32f),size,SpriteEffects.None,1f);
				s /= 10;
			}
			// After the loop, loc is the left edge of the digits. Suffix icons are placed at fixed
			// scaled offsets measured left from that edge.
			if(plus>0) {
				cp = 114;
				if(plus>1) cp+=11;
				// These rectangles index cp straight, with no 32 subtracted. cp=114 is (128,896)
				// and cp=125 is (320,960).
				if(plus==PLUS_PLUS || plus==PLUS_FOLLOWERS) {
					SpriteTools.sprite.Draw(texture,loc-new Vector2(size.X*30f,0f),new Rectangle(cp%8*64,(cp/8)*64,64,64),color,0F,new Vector2(0f,32f),size,SpriteEffects.None,1f);
				}
				// PLUS_FOLLOWERS draws both the cp and cp+1 icons, at 30 and 80 units. PLUS_LEVEL
				// draws only cp+1, which is cell 126, or (384,960), at 50 units.
				if(plus==PLUS_FOLLOWERS || plus==PLUS_LEVEL) {
					cp += 1;
					SpriteTools.sprite.Draw(texture,loc-new Vector2(size.X*((plus==PLUS_FOLLOWERS) ? 80f : 50f),0f),new Rectangle(cp%8*64,(cp/8)*64,64,64),color,0F,new Vector2(0f,32f),size,SpriteEffects.None,1f);
				}
			}
		}

		/// <summary>
		/// Wraps the Vector2 overload, scaling the same on both axes.
		/// </summary>
		public static void DrawPrice(int s, Vector2 loc, Color color, float size) {
            DrawPrice(s, loc, color, new Vector2(size,size));
        }

        /// <summary>
        /// Draws a price given in cents, right-aligned with loc as the right edge, moving left.
        /// </summary>
        public static void DrawPrice(int s, Vector2 loc, Color color, Vector2 size) {
			size *= .8f;
			int c = 0;
			// Amounts below 100 draw the character 128 glyph at loc first and then only their
			// digits, with no point or '$'. Example: 5 draws "5" and then that glyph; 50 draws
			// "50".
			bool cents = s<100;
			if(cents) {
				char cc = (char)128;	
				Rectangle r = new Rectangle((cc-32)%8*64,((cc-32)/8)*64,64,64);
				SpriteTools.sprite.Draw(texture,loc,r,color,0F,new Vector2(0f,32f),size,SpriteEffects.None,1f);
				loc.X -= GetLength(cc)*size.X;
			}
			// At least four positions are drawn. Position 2 is the decimal point and does not use
			// up a digit. Example: 1234 gives 4, 3, '.', 2, 1, then '$', which reads "$12.34".
			// 5000 reads "$50.00".
			while(s>0||c<4) {
				int i = s%10;
				char cc = (char)(i+48);	
				if(c==2) {
					cc = '.';
				} else {
					s/=10;
				}
				Rectangle r = new Rectangle((cc-32)%8*64,((cc-32)/8)*64,60,64);
				loc.X -= GetLength(cc)*size.X;
				SpriteTools.sprite.Draw(texture,loc,r,color,0F,new Vector2(0f,32f),size,SpriteEffects.None,1f);
				// For cents amounts, this stops as soon as the last digit has been drawn, which
				// also skips the '$' below.
				if(cents&&s==0) {
					return;
				}
				c += 1;
			}
			// Character 36 is '$', drawn at the far left after all digits.
			char ccc = (char)36;	
			Rectangle rr = new Rectangle((ccc-32)%8*64,((ccc-32)/8)*64,60,64);
			loc.X -= GetLength(ccc)*size.X;
			SpriteTools.sprite.Draw(texture,loc,rr,color,0F,new Vector2(0f,32f),size,SpriteEffects.None,1f);
		}
		
		/// <summary>
		/// Measures a string in scaled units for alignment. A '[' adds a flat 32 that is not
		/// multiplied by size, and the loop skips it and the next two characters. So "[a]" counts
		/// as 32, while "[lt]" counts as 32 plus the width of its ']'.
		/// </summary>
		public static float GetStringSpace(StringBuilder s, float size) {
			float ret = 0f;
			for(var i=0;i<s.Length;i++) {
				if(s[i]=='[') {
					ret+=32f;
					i+=2;
				} else if(s[i]>=CHAR_JPN) {
					ret += JPN_CHAR_BLOCK*size;
				} else ret += GetLength(s[i])*size;
			}
			return ret;
		}
		
		/// <summary>
		/// Horizontal advance of each character in atlas units before scaling. Any character not
		/// listed, including CHAR_A and the code 128 cents glyph, returns 17.
		/// </summary>
		private static float GetLength(char c) {
			switch(c) {
					case ' ':return 17f;
					case '!':return 17f;
					case '\"':return 17f;
					case '#':return 17f;
					case '%':return 17f;
					case '&':return 17f;
					case '\'':return 7f;
					case '(':return 17f;
					case ')':return 17f;
					case '*':return 17f;
					case '+':return 39f;
					case ',':return 10f;
					case '-':return 17f;
					case '.':return 10f;
					case '/':return 17f;
					case '0':return 26f;
					case '1':return 17f;
					case '2':return 28f;
					case '3':return 28f;
					case '4':return 29f;
					case '5':return 28f;
					case '6':return 28f;
					case '7':return 23f;
					case '8':return 29f;
					case '9':return 27f;
					case ':':return 17f;
					case ';':return 17f;
					case '<':return 17f;
					case '=':return 17f;
					case '>':return 17f;
					case '?':return 17f;
					case '@':return 17f;
					case 'A':return 29f;
					case 'B':return 28f;
					case 'C':return 28f;
					case 'D':return 31f;
					case 'E':return 27f;
					case 'F':return 24f;
					case 'G':return 25f;
					case 'H':return 29f;
					case 'I':return 14f;
					case 'J':return 21f;
					case 'K':return 34f;
					case 'L':return 28f;
					case 'M':return 40f;
					case 'N':return 32f;
					case 'O':return 32f;
					case 'P':return 30f;
					case 'Q':return 29f;
					case 'R':return 29f;
					case 'S':return 29f;
					case 'T':return 26f;
					case 'U':return 29f;
					case 'V':return 28f;
					case 'W':return 35f;
					case 'X':return 35f;
					case 'Y':return 29f;
					case 'Z':return 35f;
					case '[':return 17f;
					case '\\':return 17f;
					case ']':return 17f;
					case '^':return 17f;
					case '_':return 17f;
					case '`':return 17f;
					case 'a':return 24f;
					case 'b':return 23f;
					case 'c':return 22f;
					case 'd':return 24f;
					case 'e':return 24f;
					case 'f':return 14f;
					case 'g':return 29f;
					case 'h':return 25f;
					case 'i':return 12f;
					case 'j':return 18f;
					case 'k':return 25f;
					case 'l':return 12f;
					case 'm':return 37f;
					case 'n':return 28f;
					case 'o':return 24f;
					case 'p':return 25f;
					case 'q':return 25f;
					case 'r':return 21f;
					case 's':return 25f;
					case 't':return 15f;
					case 'u':return 22f;
					case 'v':return 22f;
					case 'w':return 32f;
					case 'x':return 28f;
					case 'y':return 26f;
					case 'z':return 24f;
					case '{':return 17f;
					case '|':return 17f;
					case '}':return 17f;
					case '~':return 17f;
					case '$':return 36f;

					case '\u0081':return 32f;
					case '\u00A0':return 10f;
					case '¡':return 16f; //"¡"
					case '¿':return 24f; //"¿"
					case 'À':return 24f; //"À"
					case 'Á':return 24f; //"Á"
					case 'Â':return 24f; //"Â"
					case 'Ã':return 24f; //"Ã"
					case 'Ä':return 24f; //"Ä"
					case 'Æ':return 48f; //"Æ"
					case 'Ç':return 33f; //"Ç"
					case 'È':return 27f; //"È"
					case 'É':return 27f; //"É"
					case 'Ê':return 27f; //"Ê"
					case 'Ë':return 27f; //"Ë"
					case 'Ì':return 16f; //"Ì"
					case 'Í':return 16f; //"Í"
					case 'Î':return 16f; //"Î"
					case 'Ï':return 16f; //"Ï"
					case 'Ñ':return 35f; //"Ñ"
					case 'Ò':return 35f; //"Ò"
					case 'Ó':return 35f; //"Ó"
					case 'Ô':return 35f; //"Ô"
					case 'Õ':return 35f; //"Õ"
					case 'Ö':return 35f; //"Ö"
					case 'Ù':return 35f; //"Ù"
					case 'Ú':return 35f; //"Ú"
					case 'Û':return 35f; //"Û"
					case 'Ü':return 35f; //"Ü"
					case 'Ý':return 30f; //"Ý"
					case 'ß':return 33f; //"ß"
					case 'à':return 26f; //"à"
					case 'á':return 26f; //"á"
					case 'â':return 26f; //"â"
					case 'ã':return 26f; //"ã"
					case 'ä':return 26f; //"ä"
					case 'æ':return 42f; //"æ"
					case 'ç':return 28f; //"ç"
					case 'è':return 29f; //"è"
					case 'é':return 29f; //"é"
					case 'ê':return 29f; //"ê"
					case 'ë':return 29f; //"ë"
					case 'ì':return 10f; //"ì"
					case 'í':return 10f; //"í"
					case 'î':return 10f; //"î"
					case 'ï':return 10f; //"ï"
					case 'ñ':return 28f; //"ñ"
					case 'ò':return 32f; //"ò"
					case 'ó':return 32f; //"ó"
					case 'ô':return 32f; //"ô"
					case 'õ':return 32f; //"õ"
					case 'ö':return 32f; //"ö"
					case 'ù':return 27f; //"ù"
					case 'ú':return 27f; //"ú"
					case 'û':return 27f; //"û"
					case 'ü':return 27f; //"ü"
					case 'ý':return 28f; //"ý"
					case 'ÿ':return 28f; //"ÿ"
					case 'Œ':return 48f; //"Œ"
					case 'œ':return 42f; //"œ"
					case 'Ÿ':return 30f; //"Ÿ"
					case '«':return 32f; //"«"
					case '»':return 32f; //"»"

					case 'Ё':return 27f;
					case 'Ђ':return 38f;
					case 'Ѓ':return 27f;
					case 'Є':return 29f;
					case 'Ѕ':return 27f;
					case 'І':return 16f;
					case 'Ї':return 16f;
					case 'Ј':return 27f;
					case 'Љ':return 45f;
					case 'Њ':return 39f;
					case 'Ћ':return 37f;
					case 'Ќ':return 32f;
					case 'Ѝ':return 32f;
					case 'Ў':return 27f;
					case 'Џ':return 31f;
					case 'А':return 25f;
					case 'Б':return 27f;
					case 'В':return 27f;
					case 'Г':return 27f;
					case 'Д':return 38f;
					case 'Е':return 27f;
					case 'Ж':return 36f;
					case 'З':return 31f;
					case 'И':return 33f;
					case 'Й':return 33f;
					case 'К':return 32f;
					case 'Л':return 34f;
					case 'М':return 37f;
					case 'Н':return 28f;
					case 'О':return 35f;
					case 'П':return 32f;
					case 'Р':return 37f;
					case 'С':return 33f;
					case 'Т':return 35f;
					case 'У':return 30f;
					case 'Ф':return 33f;
					case 'Х':return 30f;
					case 'Ц':return 35f;
					case 'Ч':return 33f;
					case 'Ш':return 43f;
					case 'Щ':return 43f;
					case 'Ъ':return 33f;
					case 'Ы':return 36f;
					case 'Ь':return 30f;
					case 'Э':return 30f;
					case 'Ю':return 38f;
					case 'Я':return 30f;
					case 'а':return 26f;
					case 'б':return 29f;
					case 'в':return 26f;
					case 'г':return 20f;
					case 'д':return 32f;
					case 'е':return 28f;
					case 'ж':return 36f;
					case 'з':return 30f;
					case 'и':return 28f;
					case 'й':return 28f;
					case 'к':return 28f;
					case 'л':return 29f;
					case 'м':return 35f;
					case 'н':return 28f;
					case 'о':return 34f;
					case 'п':return 27f;
					case 'р':return 28f;
					case 'с':return 28f;
					case 'т':return 29f;
					case 'у':return 27f;
					case 'ф':return 32f;
					case 'х':return 27f;
					case 'ц':return 27f;
					case 'ч':return 26f;
					case 'ш':return 36f;
					case 'щ':return 36f;
					case 'ъ':return 31f;
					case 'ы':return 30f;
					case 'ь':return 26f;
					case 'э':return 26f;
					case 'ю':return 32f;
					case 'я':return 26f;
					case 'ѐ':return 26f;
					case 'ё':return 29f;
					case 'ђ':return 26f;
					case 'ѓ':return 26f;
					case 'є':return 26f;
					case 'ѕ':return 26f;
					case 'і':return 10f;
					case 'ї':return 10f;
					case 'ј':return 14f;
					case 'љ':return 38f;
					case 'њ':return 33f;
					case 'ћ':return 26f;
					case 'ќ':return 26f;
					case 'ѝ':return 26f;
					case 'ў':return 26f;
					case 'џ':return 16f;

					// Icon characters advance 50 units, which is wider than any letter in this
					// table.
					case CHAR_DPAD_LEFT:return 50f;
					case CHAR_DPAD_RIGHT:return 50f;
					case CHAR_DPAD_UP:return 50f;
					case CHAR_DPAD_DOWN:return 50f;
					case CHAR_LT:return 50f;
					case CHAR_RT:return 50f;
					case CHAR_LB:return 50f;
					case CHAR_RB:return 50f;
					case CHAR_X:return 50f;
					case CHAR_Y:return 50f;
					case CHAR_B:return 50f;
					case CHAR_BACK:return 50f;
					case CHAR_START:return 50f;
					case CHAR_STRENGTH:return 50f;
					case CHAR_DEFENSE:return 50f;
					case CHAR_SPEED:return 50f;
					case CHAR_ANARCHI:return 50f;
					case CHAR_HP:return 50f;
					case CHAR_MP:return 50f;
					case CHAR_FIRE:return 50f;
					case CHAR_LIGHTNING:return 50f;
					case CHAR_POISON:return 50f;
					case CHAR_ACID:return 50f;
					case CHAR_DEF_FIRE:return 50f;
					case CHAR_WOUNDING:return 50f;
					case CHAR_DEF_LIGHTNING:return 50f;
					case CHAR_DEF_POISON:return 50f;
					case CHAR_DEF_ACID:return 50f;
					case CHAR_LEECH:return 50f;
					case CHAR_KNOCKBACK:return 50f;
					case CHAR_PIERCING:return 50f;
					case CHAR_ICE:return 50f;
					case CHAR_DARK_FIRE:return 50f;
					case CHAR_CRIPPLING:return 50f;
					case CHAR_CRITS:return 50f;
				default: 
					return 17f;
			}
		}
	}
}
