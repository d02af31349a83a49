/*
 * Implements HUD widgets: a base control that defines the mouse and keyboard contract, plus
 * buttons, scrolling lists, tab strips and a group that routes input among its children. A group's
 * render draws its children in list order through the hud and text managers on Eng.m_renderMgr. A
 * left press goes down the tree. The child that returns non-null from leftMouseButtonDown becomes
 * the group's selected control and gets the later hold and up calls, so press, hold and release
 * must arrive in that order. Tab moves focus among children whose tabSelect is true, and other
 * keys and paste go to the selected child.
 */
using System;
using System.Collections.Generic;
using OpenTK;
using OpenTK.Graphics;

namespace Engine
{
	// cntl base
	public class Cntl
	{
		/// <summary>
		/// Marks a transient control; CntlGroup.clearPopups removes every flagged child except the
		/// one holding the selection.
		/// </summary>
		public bool m_popUp;
		/// <summary>
		/// Set and cleared by CntlGroup when it moves focus by click or Tab; the base class never
		/// reads it.
		/// </summary>
		public bool m_selected;

		public Cntl()
		{
			m_popUp = false;
			m_selected = false;
		}

		public virtual string controlTypeId()
		{
			return null;
		}
		public virtual bool tabSelect()
		{
			return false;
		}
		public virtual bool keyboardControl()
		{
			return false;
		}
		/// <summary>
		/// Returning false keeps a control as the group's selected control after release, so keys
		/// and paste keep going to it.
		/// </summary>
		public virtual bool releaseSelectionOnMouseUp()
		{
			return true;
		}
		public virtual void render()
		{
		}
		/// <summary>
		/// Returns the control that took the press, or null so the caller offers it to the next
		/// control; a non-null result decides who gets the later hold and up calls.
		/// </summary>
		public virtual Cntl leftMouseButtonDown(int mx, int my, bool bShiftDown)
		{
			return null;
		}
		public virtual bool leftMouseButtonHold(int mx, int my)
		{
			return false;
		}
		public virtual bool leftMouseButtonUp(int mx, int my)
		{
			return false;
		}
		public virtual bool applyKeyEvent(keyEvent kev)
		{
			return true;
		}
		public virtual void selectAll()
		{
		}
		public virtual void paste(string text)
		{
		}
	}



	// cntl button
	public class CntlButton : Cntl
	{
		// delegate
		public delegate void PressedDelegate(CntlButton but);

		/// <summary>
		/// One additional label drawn with a button; m_lx and m_ly are offsets from the button's
		/// top-left corner, so the label moves with setPos.
		/// </summary>
		public class ExtraText
		{
			public string m_text;
			public FontDef m_fontDef;
			public Col4 m_textCol;
			public Col4 m_hiliteCol;
			public int m_lx;
			public int m_ly;
			public TextAlign m_ta;

			public ExtraText(string text, FontDef fontDef, Col4 textCol, Col4 hiliteCol, int lx, int ly, TextAlign ta)
			{
				m_text = text;
				m_fontDef = fontDef;
				m_textCol = textCol;
				m_hiliteCol = hiliteCol;
				m_lx = lx;
				m_ly = ly;
				m_ta = ta;
			}

			/// <summary>
			/// bx and by are the button's current corner; hilite picks m_hiliteCol while the button
			/// is pressed under the pointer.
			/// </summary>
			public void render(int bx, int by, bool hilite)
			{
				if (m_text != null)
				{
					Eng.m_renderMgr.m_textMgr.drawText(m_ta, bx + m_lx, by + m_ly, m_fontDef, hilite ? m_hiliteCol : m_textCol, m_text);
				}
			}
		}

		public PressedDelegate m_pressed;
		public int m_id;
		public Rect m_rect;
		public Col4 m_fillCol;
		public Col4 m_hiliteCol;
		public Col4 m_edgeCol;
		FontDef m_fontDef;
		public Col4 m_textCol;
		public Col4 m_hiliteTextCol;
		public string m_text;
		public string m_textLineOne;
		public string m_textLineTwo;
		public string m_textBelow;
		public string m_keyIndex;
		/// <summary>
		/// Badge text set by setCount; null hides the badge.
		/// </summary>
		string m_countStr;
		string m_compStr1;
		string m_compStr2;
		string m_compStr3;
		Texture m_buttonTexture;
		Texture m_hiliteTexture;
		public List<ExtraText> m_extraText;
		// state
		bool m_hilite;
		/// <summary>
		/// Both are derived from m_rect: a 4 px inset for the border, and a strip for m_keyIndex.
		/// setPos must rebuild them whenever the position changes.
		/// </summary>
		Rect m_edgeRect;
		Rect m_keyRect;
		public bool m_enabled;
		public bool m_visible;

		public CntlButton(PressedDelegate del, float fx, float fy, float fw, float fh,
				  Col4 fillCol,
				  Col4 hiliteCol,
				  Col4 edgeCol)
		{
			// Casting truncates toward zero, so 10.9 becomes 10 and -0.5 becomes 0.
			int x = (int)fx;
			int y = (int)fy;
			int w = (int)fw;
			int h = (int)fh;
			m_pressed = del;
			m_rect = new Rect(x, y, w, h);
			m_fillCol = fillCol;
			m_hiliteCol = hiliteCol;
			m_edgeCol = edgeCol;

			m_edgeRect = m_rect.inset(4);
			// The strip starts at y + 1.1*h, past m_rect by a tenth of its height, and is 30% of
			// the height tall; for y=100 and h=40 this gives y=144 and h=12.
			m_keyRect = new Rect(m_rect.x, (int)Math.Floor(m_rect.y + m_rect.h*1.1f), m_rect.w, (int)Math.Floor(m_rect.h*0.3f));

			m_buttonTexture = null;
			m_hiliteTexture = null;
			m_extraText = new List<ExtraText>();
			m_keyIndex = null;

			m_hilite = false;
			m_selected = false;
			m_enabled = true;
			m_visible = true;
		}

		/// <summary>
		/// Only the origin changes; the size stays. The derived rects are recomputed here,
		/// otherwise the border and key strip would still be drawn at the old place.
		/// </summary>
		public void setPos(int x, int y)
		{
			m_rect.x = x;
			m_rect.y = y;
			m_edgeRect = m_rect.inset(4);
			m_keyRect = new Rect(m_rect.x, (int)Math.Floor(m_rect.y + m_rect.h * 1.1f), m_rect.w, (int)Math.Floor(m_rect.h*0.3f));
		}

		/// <summary>
		/// render reads m_fontDef for the key label, the badge and every text line, so this must
		/// set the font before any of them are shown.
		/// </summary>
		public void setText(Col4 textColor,
				    Col4 hiliteTextCol,
				    FontDef fontDef,
				    string text,
				    string textLineOne = null,
				    string textLineTwo = null,
				    string textBelow = null)
		{
			m_textCol = textColor;
			m_hiliteTextCol = hiliteTextCol;
			m_fontDef = fontDef;
			m_text = text;
			m_textLineOne = textLineOne;
			m_textLineTwo = textLineTwo;
			m_textBelow = textBelow;
		}

		/// <summary>
		/// Zero clears the badge instead of showing "0"; negative counts are shown as text.
		/// </summary>
		public void setCount(int count)
		{
			if (count == 0) { m_countStr = null; return; }
			m_countStr = count.ToString();
		}

		/// <summary>
		/// One texture serves both states, so pressing changes only the fill colour, not the image.
		/// </summary>
		public void setTexture(Texture texture)
		{
			m_buttonTexture = texture;
			m_hiliteTexture = texture;
		}
		public void setTexture(Texture texture, Texture hiliteTexture)
		{
			m_buttonTexture = texture;
			m_hiliteTexture = hiliteTexture;
		}

		/// <summary>
		/// Coordinates are truncated to int and kept relative to the button corner; labels are
		/// drawn in the order they were added.
		/// </summary>
		public void addText(string str, FontDef fontDef, Col4 textCol, Col4 hiliteCol, float fx, float fy, TextAlign ta)
		{
			int x = (int)fx;
			int y = (int)fy;
			ExtraText et = new ExtraText(str, fontDef, textCol, hiliteCol, x, y, ta);
			m_extraText.Add(et);
		}

		public override string controlTypeId()
		{
			return "button";
		}

		/// <summary>
		/// Colour shapes are batched between startColorDraw and renderColorList and flushed before
		/// the texture and text, so those land on top of the fills. The hilite fill is drawn even
		/// when m_fillCol is not valid.
		/// </summary>
		public override void render()
		{
			if (!m_visible) { return; }
			Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
			if (m_hilite)
			{
				Eng.m_renderMgr.m_hud.addFillRect(m_rect, m_hiliteCol);
			}
			else if (m_fillCol.valid())
			{
				Eng.m_renderMgr.m_hud.addFillRect(m_rect, m_fillCol);
			}
			if (m_edgeCol.valid())
			{
				Eng.m_renderMgr.m_hud.addDrawThickRect(m_edgeRect, m_edgeCol, 2);
			}
			if (m_keyIndex != null)
			{
				Eng.m_renderMgr.m_hud.addFillRect(m_keyRect, m_fillCol);
			}
			Eng.m_renderMgr.m_hud.renderColorList();
			// The texture is drawn only when both textures have loaded, inset 3 px and made 8 px
			// smaller in width and height.
			if (m_buttonTexture != null && m_buttonTexture.m_loaded && m_hiliteTexture != null && m_hiliteTexture.m_loaded)
			{
				Eng.m_renderMgr.m_hud.immDrawTexture(anchorEnum.topLeft, m_rect.x + 3, m_rect.y + 3, m_rect.w - 8, m_rect.h - 8, Col4.White, m_hilite ? m_hiliteTexture : m_buttonTexture);
			}
			if (m_keyIndex != null)
			{
				Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, m_rect.x + m_rect.w / 2, (int)(m_keyRect.y + m_fontDef.font.fontHeight*1.1f), m_fontDef, m_textCol, m_keyIndex);
			}
			if (m_text != null)
			{
				// Vertically centred: for h=40 and fontHeight 16 the text top is y+12.
				Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, m_rect.x + m_rect.w / 2, m_rect.y + (m_rect.h - m_fontDef.font.fontHeight) / 2, m_fontDef, m_hilite ? m_hiliteTextCol : m_textCol, m_text);
			}
			if (m_textLineOne != null)
			{
				// Lines one and two sit beyond the top edge, offset by 0.25 and 1.25 font heights
				// toward smaller y.
				Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, m_rect.x + m_rect.w / 2, (int)(m_rect.y - m_fontDef.font.fontHeight * 0.25f), m_fontDef, m_textCol, m_textLineOne);
			}
			if (m_textLineTwo != null)
			{
				Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, m_rect.x + m_rect.w / 2, (int)(m_rect.y - m_fontDef.font.fontHeight * 1.25f), m_fontDef, m_textCol, m_textLineTwo);
			}
			if (m_textBelow != null)
			{
				Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, m_rect.x + m_rect.w / 2, m_rect.y + m_rect.h + m_fontDef.font.fontHeight+2, m_fontDef, m_textCol, m_textBelow);
			}
			if (m_countStr != null)
			{
				// The badge is a 16-segment circle centred on the corner (x+w, y) with a radius of
				// 0.65 font heights, with the count drawn in black over it.
				Eng.m_renderMgr.m_hud.immFillCircle(m_rect.x + m_rect.w, m_rect.y, (int)(m_fontDef.font.fontHeight*0.65f), 16, m_textCol);
				Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, m_rect.x + m_rect.w, (int)(m_rect.y + m_fontDef.font.fontHeight * 0.5f), m_fontDef, Col4.Black, m_countStr);
			}
			if (m_compStr1 != null)
			{
				Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, m_rect.x + m_rect.w / 2, (int)(m_rect.y + m_fontDef.font.fontHeight * 1.5f), m_fontDef, m_textCol, m_compStr1);
			}
			if (m_compStr2 != null)
			{
				Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, m_rect.x + m_rect.w / 2, (int)(m_rect.y + m_fontDef.font.fontHeight * 2.5f), m_fontDef, m_textCol, m_compStr2);
			}
			if (m_compStr3 != null)
			{
				Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, m_rect.x + m_rect.w / 2, (int)(m_rect.y + m_fontDef.font.fontHeight * 4.5f), m_fontDef, m_textCol, m_compStr3);
			}
			// Extra labels come last so they draw over everything else, and each follows the same
			// m_hilite state.
			for (int i = 0; i < m_extraText.Count; i++)
			{
				m_extraText[i].render(m_rect.x, m_rect.y, m_hilite);
			}
		}

		// cntl button
		public override Cntl leftMouseButtonDown(int mx, int my, bool bShiftDown)
		{
			// Hidden or disabled buttons refuse the press, so the group keeps looking for a
			// control that takes it.
			if (!m_visible) {	return null; }
			if (!m_enabled) { return null; }
			if (m_rect.inRect(mx,my))
			{
				m_hilite = true;
				return this;
			}
			return null;
		}
		/// <summary>
		/// Sliding the pointer off clears the highlight and sliding back restores it; CntlGroup
		/// routes hold only to the child that took the press.
		/// </summary>
		public override bool leftMouseButtonHold(int mx, int my)
		{
			if (m_rect.inRect(mx,my))
			{
				m_hilite = true;
			}
			else
			{
				m_hilite = false;
			}
			return true;
		}
		public override bool leftMouseButtonUp(int mx, int my)
		{
			// The delegate fires on every release routed here, whether or not the pointer is still
			// inside m_rect; m_hilite does not gate it.
			m_pressed(this);
			m_hilite = false;
			return true;
		}
	}



	// cntl group
	public class CntlGroup : Cntl
	{
		// data
		List<Cntl> m_controls;
		/// <summary>
		/// The child that last took a press or Tab focus; hold, up, key and paste events go to it.
		/// </summary>
		Cntl m_selectedControl;
		public bool m_visible;

		// construct
		public CntlGroup() : base()
		{
			m_controls = new List<Cntl>();
			m_selectedControl = null;
			m_visible = true;
		}
		// add
		public void addControl(Cntl con)
		{
			// Adding the same control twice is ignored, so it is neither drawn nor hit-tested
			// twice.
			if (!m_controls.Contains(con))
			{
				m_controls.Add(con);
			}
		}
		// remove
		public void removeControl(Cntl con)
		{
			// This does not clear m_selectedControl, so a removed selected control still gets
			// routed events until the next press or Tab.
			m_controls.Remove(con);
		}
		// clear
		public void clear()
		{
			m_controls.Clear();
		}
		// select
		public void selectControl(Cntl con)
		{
			if (m_selectedControl != null)
			{
				m_selectedControl.m_selected = false;
			}
			m_selectedControl = con;
			m_selectedControl.m_selected = true;
		}
		// render
		public override void render()
		{
			if (!m_visible) { return; }
			// Children draw in list order, so later ones paint over earlier ones.
			for (int i = 0; i < m_controls.Count; i++)
			{
				m_controls[i].render();
			}
		}
		// tab selectable
		public int findNextTabSelectable(int start)
		{
			// Checks the n controls after start, wrapping round: with 4 controls and start 1 it
			// checks 2, 3, 0, then 1 itself. A start of -1 checks 0 to n-1. An empty list skips
			// the loop, so the modulo never divides by zero and -1 is returned.
			for (int i = 0; i < m_controls.Count; i++)
			{
				int index = (start + i + 1) % m_controls.Count;
				if (m_controls[index].tabSelect())
				{
					return index;
				}
			}
			return -1;
		}
		// key event
		public override bool applyKeyEvent(keyEvent kev)
		{
			if (!m_visible) { return false; }
			// Tab clears the current flag first. If nothing is tab-selectable, the old control
			// stays in m_selectedControl without its flag and the event is reported unhandled.
			if (kev.keyCode == (int)keyCodes.Tab)
			{
				int pick = -1;
				if (m_selectedControl == null)
				{
					// nothing selected, pick first
					pick = findNextTabSelectable(-1);
				}
				else
				{
					m_selectedControl.m_selected = false;
					int i = m_controls.IndexOf(m_selectedControl);
					// A selected control that is no longer in the list restarts the search from
					// index 0, so index 0 is checked last.
					if (i == -1) { i = 0; }
					pick = findNextTabSelectable(i);
				}
				if (pick != -1)
				{
					// found something to select
					m_selectedControl = m_controls[pick];
					m_selectedControl.m_selected = true;
					m_selectedControl.selectAll();
					return true;
				}
			}
			else if (m_selectedControl != null)
			{
				// send event to control
				m_selectedControl.applyKeyEvent(kev);
				// The key is reported handled whatever the child returns.
				return true;
			}
			return false;
		}
		public override bool tabSelect()
		{
			return false;
		}
		public override bool keyboardControl()
		{
			// True only when a child has focus and that child wants the keyboard, so a nested
			// group passes the question down.
			return m_selectedControl != null && m_selectedControl.keyboardControl();
		}
		// left mouse
		public override Cntl leftMouseButtonDown(int mx, int my, bool bShiftDown)
		{
			if (!m_visible) { return null; }
			// The current selection gets the first chance even when it lies under another child.
			// If it accepts, the group returns that child instead of the value it returned.
			if (m_selectedControl != null)
			{
				// send event to control
				if (m_selectedControl.leftMouseButtonDown(mx,my,bShiftDown) != null)
				{
					// success
					return m_selectedControl;
				}
				// failure, deselect selected control
				m_selectedControl.m_selected = false;
			}
			// send all leftmouse events to controls
			m_selectedControl = null;
			// Scans in list order, and the first child to accept wins; that is the earliest added
			// child, even though later ones are drawn over it.
			for (int i = 0; i < m_controls.Count; i++)
			{
				Cntl hit = m_controls[i].leftMouseButtonDown(mx, my, bShiftDown);
				if (hit != null)
				{
					// success: the child that took the press keeps the selection, so hold and up
					// go through it and a hidden group cannot keep it
					m_selectedControl = m_controls[i];
					// remove pop control, if not us
					clearPopups();
					return hit;
				}
			}
			// remove pop control
			clearPopups();
			return null;
		}
		/// <summary>
		/// Removes flagged popups except the selected child. i only advances when nothing was
		/// removed, because RemoveAt shifts the next control into slot i.
		/// </summary>
		public void clearPopups()
		{
			int i = 0;
			while (i < m_controls.Count)
			{
				if (m_controls[i].m_popUp && m_selectedControl != m_controls[i])
				{
					m_controls.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
		}
		/// <summary>
		/// Returns false when nothing is selected, so the caller can tell the hold was not used.
		/// </summary>
		public override bool leftMouseButtonHold(int mx, int my)
		{
			if (m_selectedControl != null)
			{
				m_selectedControl.leftMouseButtonHold(mx, my);
				return true;
			}
			return false;
		}
		public override bool leftMouseButtonUp(int mx, int my)
		{
			if (m_selectedControl != null)
			{
				m_selectedControl.leftMouseButtonUp(mx, my);
				// With the default true the selection ends on release; a control returning false
				// keeps keyboard and paste focus.
				if (m_selectedControl.releaseSelectionOnMouseUp())
				{
					m_selectedControl = null;
				}
				return true;
			}
			return false;
		}

		public override void paste(string text)
		{
			if (m_selectedControl != null)
			{
				m_selectedControl.paste(text);
			}
		}
	}



	// cntl list
	public class CntlList : Cntl
	{
		/// <summary>
		/// Frame width in pixels.
		/// </summary>
		const int c_listFrameThickness = 2;
		/// <summary>
		/// Holds the caller's list by reference, not a copy, so edits to it show on the next
		/// render. When it is null, only the background is drawn and clicks are ignored.
		/// </summary>
		List<string> m_list;
		public delegate void PressedDelegate(CntlList but, int x);
		public enum listFormatEnum
		{
			left,
			center,
			right,
			leftIndent,
			columns,
		}
		/// <summary>
		/// Per-row alignment indexed like m_list; while it is null every row is drawn left-aligned,
		/// and the columns value draws nothing.
		/// </summary>
		List<listFormatEnum> m_format;
		PressedDelegate m_pressed;
		int m_x;
		int m_y;
		int m_w;
		int m_h;
		Rect m_rect;
		FontDef m_fontDef;
		Col4 m_textCol;
		Col4 m_hiliteCol;
		Col4 m_hiliteTextCol;
		Col4 m_fillCol;
		Col4 m_frameCol;
		int m_lineIndentY;//between lines
		int m_lineHeight;
		/// <summary>
		/// Padding inside the fill: half a line when m_fillCol is valid, else 0. Render and hit
		/// tests also use m_ix as the vertical offset.
		/// </summary>
		int m_ix;
		int m_iy;
		Rect m_frameRect;
		Rect m_innerFrameRect;
		int m_textWidth;
		int m_textHeight;
		int m_selectedIndentX;
		int m_selectedWidth;
		int m_selectedIndex;
		int m_viewTop;
		int m_viewNumLines;
		int m_scrollbarWidth;
		int m_scrollbarBuffer;
		/// <summary>
		/// Rows per selectable entry: a selection snaps to a multiple of it and highlights that
		/// many rows. The constructor sets it to 1.
		/// </summary>
		int m_rows;
		List<int> m_columns;

		public CntlList(List<string> list,
				PressedDelegate del,
				int x, int y, int w, int h, int tl,
				FontDef fontDef,
				Col4 textCol,
				Col4 hiliteCol,
				Col4 hiliteTextCol,
				Col4 fillCol,
				Col4 frameCol)
		{
			m_list = list;
			m_format = null;
			m_pressed = del;
			m_x = x;
			m_y = y;
			m_w = w;
			m_h = h;
			m_fontDef = fontDef;
			m_textCol = textCol;
			m_hiliteCol = hiliteCol;
			m_hiliteTextCol = hiliteTextCol;
			m_fillCol = fillCol;
			m_frameCol = frameCol;
			m_lineIndentY = 2;
			m_lineHeight = m_fontDef.font.fontHeight + m_lineIndentY * 2;
			if (m_fillCol.valid())
			{
				m_ix = m_lineHeight / 2;
				m_iy = m_lineHeight / 2;
			}
			else
			{
				m_ix = 0;
				m_iy = 0;
			}
			// With tl lines, the given h is replaced and y is treated as the bottom edge. For
			// example, fontHeight 16 gives m_lineHeight 20 and a fill gives padding 10, so tl=5
			// yields 100 + 4 for the frame + 20 for the padding = 124, and m_y moves up by 124.
			if (tl != 0)
			{
				h = tl * m_lineHeight;
				if (m_frameCol.valid())
				{
					h += c_listFrameThickness * 2;
				}
				h += m_iy * 2;
				m_y = m_y - h;
			}
			m_h = h;
			m_rect = new Rect(m_x, m_y, m_w, m_h);
			// The frame is kept as outer and inner rects, then m_x to m_h shrink to the inner area
			// so later layout math measures the interior. Continuing the example, m_h becomes 120,
			// the text height 100, and 5 lines are visible.
			if (m_frameCol.valid())
			{
				m_frameRect = new Rect(m_x, m_y, m_w, m_h);
				m_innerFrameRect = new Rect(m_x + c_listFrameThickness, m_y + c_listFrameThickness, m_w - c_listFrameThickness * 2, m_h - c_listFrameThickness * 2);
				m_x += c_listFrameThickness;
				m_y += c_listFrameThickness;
				m_w -= c_listFrameThickness * 2;
				m_h -= c_listFrameThickness * 2;
			}
			m_textWidth = m_w - m_ix * 2;
			m_textHeight = m_h - m_iy * 2;
			m_selectedIndentX = 2;
			m_selectedWidth = m_w - m_selectedIndentX * 2;
			m_selectedIndex = 0;
			m_viewTop = 0;
			// Integer division drops a partial line, so a 110 px text area at 20 px per line shows
			// 5 lines.
			m_viewNumLines = m_textHeight / m_lineHeight;
			m_scrollbarWidth = 10;
			m_scrollbarBuffer = 16;
			m_rows = 1;
			m_columns = new List<int>();
			m_columns.Add(0);
		}

		public override string controlTypeId()
		{
			return "list";
		}
		public override void render()
		{
			if (m_frameCol.valid())
			{
				Eng.m_renderMgr.m_hud.immFillRect(m_frameRect, m_frameCol);
				Eng.m_renderMgr.m_hud.immFillRect(m_innerFrameRect, m_fillCol);
			}
			else if (m_fillCol.valid())
			{
				Eng.m_renderMgr.m_hud.immFillRect(new Rect(m_x, m_y, m_w, m_h), m_fillCol);
			}
			if (m_list == null) { return; }
			// When the scrollbar shows, the highlight is 16 px narrower so it stops short of the
			// arrows and thumb.
			int sw = m_selectedWidth;
			if (m_list.Count > m_viewNumLines)
			{
				sw -= m_scrollbarBuffer;
			}
			int start = m_viewTop;
			int end = m_viewTop + m_viewNumLines;
			if (end > m_list.Count)
			{
				end = m_list.Count;
			}
			for (int i = start; i < end; i++)
			{
				Col4 textCol;
				// Highlights the block of m_rows rows that starts at m_selectedIndex.
				if (i >= m_selectedIndex && i < m_selectedIndex + m_rows)
				{
					Eng.m_renderMgr.m_hud.immFillRect(new Rect(m_x + m_selectedIndentX, m_y + m_ix + m_lineHeight * (i - start), sw, m_lineHeight), m_hiliteCol);
					textCol = m_hiliteTextCol;
				}
				else
				{
					textCol = m_textCol;
				}
				TextAlign ta = TextAlign.left;
				int ix = m_x + m_ix;
				int iy = m_y + m_ix + m_lineHeight * (i - start) + m_lineIndentY;
				if (m_format != null)
				{
					switch (m_format[i])
					{
						case listFormatEnum.columns:
							break;
						case listFormatEnum.left:
							Eng.m_renderMgr.m_textMgr.drawText(TextAlign.left, m_x + m_ix, m_y + m_ix + m_lineHeight * (i - start) + m_lineIndentY, m_fontDef, textCol, m_list[i]);
							break;
						case listFormatEnum.center:
							Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, m_x + m_w / 2, m_y + m_ix + m_lineHeight * (i - start) + m_lineIndentY, m_fontDef, textCol, m_list[i]);
							break;
						case listFormatEnum.right:
							Eng.m_renderMgr.m_textMgr.drawText(TextAlign.right, m_x + m_w - m_ix, m_y + m_ix + m_lineHeight * (i - start) + m_lineIndentY, m_fontDef, textCol, m_list[i]);
							break;
						case listFormatEnum.leftIndent:
							Eng.m_renderMgr.m_textMgr.drawText(TextAlign.left, m_x + m_ix + 10, m_y + m_ix + m_lineHeight * (i - start) + m_lineIndentY, m_fontDef, textCol, m_list[i]);
							break;
					}
				}
				else
				{
					Eng.m_renderMgr.m_textMgr.drawText(ta, ix, iy, m_fontDef, textCol, m_list[i]);
				}
			}
			if (m_list.Count > m_viewNumLines)
			{
				renderScrollbar();
			}
		}

		/// <summary>
		/// The arrows are 16 px wide and 10 px tall triangles at the top and bottom of the right
		/// edge; they are batched with the thumb and flushed together.
		/// </summary>
		public void renderScrollbar()
		{
			// scrollbar up
			int bx = m_x + m_w - m_scrollbarWidth;
			int by = m_y + 4;
			Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
			float[,] points1 =
			{
				{ bx, by},
				{ bx + 8, by + 10},
				{ bx - 8, by + 10}
			};
			Eng.m_renderMgr.m_hud.addFilledPoly(points1, Col4.Gray);
			// scrollbar down
			int ex = m_x + m_w - m_scrollbarWidth;
			int ey = m_y + m_h - 4;
			float[,] points2 =
			{
				{ ex, ey},
				{ ex - 8, ey - 10},
				{ ex + 8, ey - 10}
			};
			Eng.m_renderMgr.m_hud.addFilledPoly(points2, Col4.Gray);
			int start = m_viewTop;
			int end = m_viewTop + m_viewNumLines;
			if (end > m_list.Count)
			{
				end = m_list.Count;
			}
			// Each item gets an equal integer share of the track between the arrows. For example,
			// m_h 120 gives ey-by 112, and (112-12)/20 items gives 5 px each, so a 5-row page at
			// the top spans rows 0 to 5 as 25 px.
			int height = ((ey - by - 10 - 2) / m_list.Count);
			int top = height * start + by + 10 + 1;
			int bottom = height * end + by + 1;
			Rect shape = new Rect(bx - 6, top, 12, bottom - top);
			Eng.m_renderMgr.m_hud.addFillRect(shape, Col4.Gray);
			Eng.m_renderMgr.m_hud.renderColorList();
		}

		public override Cntl leftMouseButtonDown(int mx, int my, bool bShiftDown)
		{
			if (m_list == null) { return null; }
			if (m_rect.inRect(mx,my))
			{
				// Any press in the right 16 px while the scrollbar shows is consumed here and
				// returns this, even on dead area, so it never selects a row.
				if (m_list.Count > m_viewNumLines && mx > m_x + m_w - m_scrollbarBuffer)
				{
					// scrollbar up
					int bx = m_x + m_w - m_scrollbarWidth;
					int by = m_y + 4;
					if (mut.inRect(mx,my, bx-8, by, 16, 10))
					{
						// up button
						if (m_viewTop > 0)
						{
							m_viewTop--;
							return this;
						}
					}
					// scrollbar down
					int ex = m_x + m_w - m_scrollbarWidth;
					int ey = m_y + m_h - 4;
					if (mut.inRect(mx,my, ex-8, ey-10, 16, 10))
					{
						// down button
						if (m_viewTop + m_viewNumLines < m_list.Count)
						{
							m_viewTop++;
							return this;
						}
					}
					// Pressing the track above the thumb pages back and below it pages forward, by
					// one page less a line so one line stays visible; both are clamped to the list
					// range. With 5 visible lines, m_viewTop 10 becomes 6.
					if (mx > bx-8 && mx < bx+8 && my > by + 10 && my < ey)
					{
						// check page jump
						int start = m_viewTop;
						int end = m_viewTop + m_viewNumLines;
						if (end > m_list.Count)
						{
							end = m_list.Count;
						}
						int height = ((ey - by - 10 - 2) / m_list.Count);
						int top = height * start + by + 10 + 1;
						int bottom = height * end + by + 1;
						if (my < top)
						{
							m_viewTop -= (m_viewNumLines - 1);
							if (m_viewTop < 0) { m_viewTop = 0; }
							return this;
						}
						else if (my > bottom)
						{
							m_viewTop += (m_viewNumLines - 1);
							if (m_viewTop + m_viewNumLines > m_list.Count)
							{
								m_viewTop = m_list.Count - m_viewNumLines;
							}
							return this;
						}
					}
					// otherwise dead area...
					return this;
				}
				// item clicked
				int i = (my - (m_y + m_ix)) / m_lineHeight;
				// C# integer division truncates toward zero, so a press less than one line above
				// the first row also counts as row 0.
				if (i >= 0 && i < m_viewNumLines)
				{
					int pick = i + m_viewTop;
					if (pick >= 0 && pick < m_list.Count)
					{
						// Snaps to the start of an m_rows group: with m_rows 3, pick 7 becomes 6.
						// The delegate gets the x offset from the inner left edge.
						m_selectedIndex = (pick / m_rows) * m_rows;
						if (m_pressed != null)
						{
							m_pressed(this, mx - m_x);
						}
					}
				}
				// Any press inside m_rect is consumed, even below the last item.
				return this;
			}
			return null;
		}

		/// <summary>
		/// Returns null when the list is missing or the index is out of range; the index is not
		/// adjusted when the list shrinks.
		/// </summary>
		public string getSelected()
		{
			if (m_list == null) { return null; }
			if (m_selectedIndex >= 0 && m_selectedIndex < m_list.Count)
			{
				return m_list[m_selectedIndex];
			}
			return null;
		}

		/// <summary>
		/// The raw index, not range-checked; it starts at 0 even for an empty list.
		/// </summary>
		public int getSelectedIndex()
		{
			return m_selectedIndex;
		}
	}



	// cntl tabs
	public class CntlTabs : Cntl
	{
		// delegate
		public delegate void PressedDelegate(CntlTabs but);

		// members
		List<string> m_tabList;
		PressedDelegate m_pressed;
		Rect m_rect;
		Rect m_edgeRect;
		Rect m_interiorRect;
		Col4 m_color;
		Col4 m_intColor;
		FontDef m_tabFontDef;
		/// <summary>
		/// Each tab gets an equal integer share of the width: 300 px over 3 tabs gives 100 each,
		/// and leftover pixels on the right belong to no tab.
		/// </summary>
		int m_tabWidth;
		int m_tabHeight;
		int m_selectedTab;
		/// <summary>
		/// The tab under the press, or -1 when no press is in progress; m_hiliteTab equals it while
		/// the pointer stays over that tab.
		/// </summary>
		int m_mouseTab;
		int m_hiliteTab;

		public CntlTabs(List<string> tabList,
				PressedDelegate pressed,
				Rect re,
				Col4 col,
				Col4 intCol,
				FontDef tabFontDef
				)
		{
			m_tabList = tabList;
			m_pressed = pressed;
			m_rect = re;
			m_color = col;
			m_intColor = intCol;
			m_tabFontDef = tabFontDef;
			m_tabWidth = re.w / m_tabList.Count;
			m_tabHeight = m_tabFontDef.font.fontHeight + 11;
			// The panel starts fontHeight+9 below the top while tabs are fontHeight+11 tall, so
			// the tabs overlap the panel top by 2 px.
			m_edgeRect = new Rect(re.x, re.y + m_tabFontDef.font.fontHeight + 9, re.w, re.h - (m_tabFontDef.font.fontHeight + 9));
			m_interiorRect = new Rect(m_edgeRect.x + 3, m_edgeRect.y + 3, m_edgeRect.w - 6, m_edgeRect.h - 6);
			m_selectedTab = 0;
			m_mouseTab = -1;
			m_hiliteTab = -1;
		}

		public override string controlTypeId()
		{
			return "tabs";
		}


		public override void render()
		{
			Eng.m_renderMgr.m_hud.immFillRect(m_edgeRect, m_color);
			Eng.m_renderMgr.m_hud.immFillRect(m_interiorRect, m_intColor);
			int y = m_rect.y;
			for (int i = 0; i < m_tabList.Count; i++)
			{
				int x = m_rect.x + m_tabWidth*i;
				int w = m_tabWidth;
				// Tabs are inset to leave 4 px gaps: the first loses 2 px on its right, middle
				// ones 2 px on each side, and the last 2 px on its left.
				if (i == 0)
				{
					w -= 2;
				}
				else if (i < m_tabList.Count-1)
				{
					x += 2;
					w -= 4;
				}
				else
				{
					x += 2;
					w -= 2;
				}
				int h = m_tabHeight;
				Rect edgeRect = new Rect(x, y, w, h);
				Rect intRect = new Rect(x+2, y+2, w-4, h-4);
				Eng.m_renderMgr.m_hud.immFillRect(edgeRect, m_color);
				Col4 textCol = m_intColor;
				// The selected or pressed tab skips the interior fill, showing solid m_color with
				// m_intColor text; the others are outlined with m_color text.
				if (i != m_selectedTab && i != m_hiliteTab)
				{
					Eng.m_renderMgr.m_hud.immFillRect(intRect, m_intColor);
					textCol = m_color;
				}
				Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, (int)(m_rect.x + m_tabWidth * (i + 0.5f)), m_rect.y + m_tabFontDef.font.fontHeight + 6, m_tabFontDef, textCol, m_tabList[i]);
			}
		}

		public override Cntl leftMouseButtonDown(int mx, int my, bool shiftDown)
		{
			// Only the tab strip responds; presses on the panel below return null so other
			// controls can take them.
			if (mut.inRect(mx,my,m_rect.x,m_rect.y,m_rect.w,m_tabHeight))
			{
				for (int i = 0; i < m_tabList.Count; i++)
				{
					int sx = m_rect.x + m_tabWidth * i;
					if (mut.inRect(mx, my, sx, m_rect.y, m_tabWidth, m_tabHeight))
					{
						m_mouseTab = i;
						m_hiliteTab = i;
						return this;
					}
				}
			}
			return null;
		}

		public override bool leftMouseButtonHold(int mx, int my)
		{
			// Tracks whether the pointer is still over the tab that was pressed.
			int sx = m_rect.x + m_tabWidth * m_mouseTab;
			if (mut.inRect(mx, my, sx, m_rect.y, m_tabWidth, m_tabHeight))
			{
				m_hiliteTab = m_mouseTab;
			}
			else
			{
				m_hiliteTab = -1;
			}
			return true;
		}
		/// <summary>
		/// The selection changes and the delegate fires only when the release is over the same tab
		/// that was pressed; the press state resets either way.
		/// </summary>
		public override bool leftMouseButtonUp(int mx, int my)
		{
			int sx = m_rect.x + m_tabWidth * m_mouseTab;
			if (mut.inRect(mx, my, sx, m_rect.y, m_tabWidth, m_tabHeight))
			{
				m_selectedTab = m_mouseTab;
				m_mouseTab = -1;
				m_hiliteTab = -1;
				if (m_pressed != null)
				{
					m_pressed(this);
				}
			}
			m_mouseTab = -1;
			m_hiliteTab = -1;
			return true;
		}
	}
}
