/*
 * Shows a scrolling, word-wrapped rich-text log in Unity's immediate-mode GUI, where plain text,
 * clickable links and animated images share rows. ParseMsg and ParseMsgForChannel split a tagged
 * string into phrases, and AppendMsg only queues them. The next OnUpdate runs any pending clear,
 * wraps each queued phrase with FormatPhrases, moves it into m_Phrases, then advances fades and
 * trims the oldest phrases past the line cap. OnPaint then draws m_Phrases inside a scroll view
 * through DoDrawLines, one horizontal row per wrapped line. The running row width m_FinalW and the
 * line count m_iCurrentLineCount are shared by wrapping, trimming, drawing and clearing.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;

using UnityEngine;

[System.Serializable]
public class cGUILayout : cGUIBase {
   /// <summary>
   /// Wrapped phrases, oldest first. Trimming and both fade modes remove from index 0.
   /// </summary>
   private List<cLayoutPhrase> m_Phrases;
   /// <summary>
   /// Phrases queued by AppendPhrase. AppendPhraseAdd wraps them and moves them into m_Phrases
   /// during OnUpdate, so parsing never changes m_Phrases directly.
   /// </summary>
   private List<cLayoutPhrase> m_PhrasesFrameAdd;
   /// <summary>
   /// Set by ClearAll, so the clear runs at the start of the next OnUpdate instead of at once.
   /// </summary>
   private Boolean m_bClearAll;
   public Boolean m_bNeedRender;
   public GUIStyle m_StylePhrase;
   private Vector2 m_ScrollPos;
   private Vector2 m_ScrollPosTemp;
   public Single m_ScrollBarWidth;
   /// <summary>
   /// Scroll position saved by ParseMsg. OnPaint reapplies a positive y once and then resets it to
   /// zero.
   /// </summary>
   public Vector2 m_PreScrollPos;
   /// <summary>
   /// True while ParseMsg or ParseMsgForChannel runs. OnPaint draws no phrases while it is set.
   /// </summary>
   public Boolean m_IsProcessWord;
   /// <summary>
   /// Textures loaded by GetImage, keyed by image name. The field is static, so every instance
   /// shares one cache.
   /// </summary>
   [System.NonSerialized()]
   public static Dictionary<String, Texture2D[]> m_ImageList;
   /// <summary>
   /// Animation counter advanced by Update. DoDrawLines shows frame m_ImageKeyFrame modulo the
   /// image's frame count.
   /// </summary>
   private Int32 m_ImageKeyFrame;
   public Single m_ImageUpdateTimeSpain;
   private Single m_ImageUpdateTimeElapse;
   public String m_ImageNameFormat;
   public Boolean m_IsVIMMode;
   public Boolean m_bAlignToCenter;
   public Boolean m_bAlignToVerticalCenter;
   public Boolean m_IsChatMode;
   public Boolean m_bAlignBGCenter;
   public Action<object> m_OnLinkClick;
   /// <summary>
   /// Bottom edge of the lowest drawn element. OnUpdate zeroes it and each draw helper raises it
   /// during paint.
   /// </summary>
   public Single m_ContentMaxHeight;
   public Boolean m_ScrollToBottom;
   private Single m_fFadeOutKeepTime;
   private Single m_fFadeOutTime;
   public Int32 m_MaxEnglishLen;
   /// <summary>
   /// Width already used on the current output row. FormatPhrases carries it from one phrase to the
   /// next, so a phrase can continue on the row the previous one left.
   /// </summary>
   public Single m_FinalW;
   public Boolean m_bFirstPaint;
   public cGUIBase m_preFocus;
   public Vector2 m_MoveSpeed;
   public Vector2 m_MoveSpeedAcc;
   /// <summary>
   /// Seconds of drag-scrolling granted by a press. OnMouseDown copies this value into
   /// m_TimeAfterMouseUp.
   /// </summary>
   [System.NonSerialized()]
   public static Single m_AutoStopTime = 1f;
   public Single m_TimeAfterMouseUp;
   /// <summary>
   /// Cap on kept wrapped lines. OnUpdate drops the oldest phrases above it, and zero or less
   /// disables the cap.
   /// </summary>
   public Int32 m_iMaxLineCount;
   /// <summary>
   /// FormatPhrases adds to this count and trimming subtracts from it. DoDrawLines recounts it from
   /// the row breaks it draws, and clearing resets it.
   /// </summary>
   public Int32 m_iCurrentLineCount;
   /// <summary>
   /// Number of blank rows drawn above the content for vertical centering.
   /// </summary>
   public Int32 m_SpaceLine;
   public cGUILayout() {
      m_StylePhrase = new GUIStyle();
      m_ScrollBarWidth = 16;
      m_PreScrollPos = Vector2.zero;
      m_ImageUpdateTimeSpain = 0.2f;
      m_ImageNameFormat = "Interface/Texture/{0}{1:00}";
      m_fFadeOutKeepTime = 2f;
      m_fFadeOutTime = 1.5f;
      m_MaxEnglishLen = 25;
      m_bFirstPaint = true;
      m_iMaxLineCount = 48;
      m_GUIStyle = new GUIStyle();
   }
   
   /// <summary>
   /// Advances image animation every visible frame. In VIM or chat mode it also ages each phrase
   /// and fades it out.
   /// </summary>
   public virtual void Update() {
      m_ImageUpdateTimeElapse += Time.deltaTime;
      if (m_ImageUpdateTimeElapse > m_ImageUpdateTimeSpain)
      {
         m_ImageKeyFrame++;
         m_ImageUpdateTimeElapse = m_ImageUpdateTimeSpain - m_ImageUpdateTimeElapse;
      }
      if (m_IsVIMMode)
      {
         // In VIM mode an empty list hides the widget. OnUpdate returns early while hidden, so
         // this code does not show it again.
         if ((m_Phrases == null) || (m_Phrases.Count <= 0))
         {
            m_bVisible = false;
            return;
         }
         foreach (cLayoutPhrase a in m_Phrases)
         {
            a.time += Time.deltaTime;
            // With m_fFadeOutTime 1.5, alpha is (1.5 - (t - 0.5)) / 1.5, which drops below 0.5
            // once t passes 1.25 s.
            if (a.time > 0.5f)
            {
               var b = a.time - 0.5f;
               a.alpha = (m_fFadeOutTime - b) / m_fFadeOutTime;
               if (a.alpha < 0.5f)
               {
                  // The loop breaks right after the removal because changing the list invalidates
                  // the foreach enumerator. At most one phrase is removed per frame.
                  m_Phrases[0].Destroy();
                  m_Phrases.RemoveAt(0);
                  break;
               }
            }
         }
      }
      // In chat mode, with SetChatMode's 5 s and 1.5 s, a phrase stays opaque for 5 s and reaches
      // alpha 0.5 at 5.75 s. Its alpha goes negative after 6.5 s, and then the first phrase is
      // removed.
      if (m_IsChatMode && m_Phrases != null)
      {
         foreach (cLayoutPhrase h in m_Phrases)
         {
            h.time += Time.deltaTime;
            if (h.time > m_fFadeOutKeepTime)
            {
               h.alpha = (m_fFadeOutTime - (h.time - m_fFadeOutKeepTime)) / m_fFadeOutTime;
               if (h.alpha < 0)
               {
                  m_Phrases[0].Destroy();
                  m_Phrases.RemoveAt(0);
                  break;
               }
            }
         }
      }
   }
   
   /// <summary>
   /// A pending clear runs before queued phrases are appended, so messages added after ClearAll
   /// survive it. Trimming runs after appending, so new lines count toward the cap.
   /// </summary>
   public override void OnUpdate() {
      if (!m_bVisible) return;
      // This is computed before this frame's queued phrases are added, so a list that was empty
      // only starts drawing on the following frame.
      m_bNeedRender = !( m_Phrases == null) && m_Phrases.Count > 0 && IsVisible();
      if (m_bClearAll) ClearAll_Internal();
      AppendPhraseAdd();
      if (!IsVisible()) return;
      Update();
      UpdateAutoScroll();
      m_ContentMaxHeight = 0;
      // Drops whole phrases from the front until the count fits. A phrase counts as its newline
      // segments minus a trailing empty one: "a\nb\n" splits into 3 segments and removes 2 lines.
      if (m_iCurrentLineCount > m_iMaxLineCount && m_iMaxLineCount > 0)
      {
         while (m_iCurrentLineCount > m_iMaxLineCount)
         {
            string[] a = m_Phrases[0].content.Split( "\n"[0]);
            if (a.Length > 0)
            {
               m_iCurrentLineCount -= a.Length;
               if (a[a.Length - 1].Length == 0) m_iCurrentLineCount++;
            }
            m_Phrases[0].Destroy();
            m_Phrases.RemoveAt(0);
         }
      }
      // The blank rows equal half the spare row count. For example, a height of 200 with a font
      // size of 20 fits 10 rows; with 4 lines that gives (10 - 4) / 2 = 3. A negative result draws
      // no blank rows.
      if (m_bAlignToVerticalCenter)
      {
         int fontsize = CalcFontSize( m_GUIStyle );
         int maxcount = (int)( m_Rect.height / fontsize );
         m_SpaceLine =  (maxcount - m_iCurrentLineCount)/2;
      }
   }
   
   public override void OnPaint() {
      if (!m_bVisible) return;
      // Shifts the background up by half the gap between height and font size. A height of 40 with
      // a font size of 20 moves it up by 10.
      if (m_bAlignBGCenter)
      {
         Rect rect = new Rect(m_Rect);
         rect.y = m_Rect.y - (m_Rect.height - CalcFontSize(m_GUIStyle)) /2;
         GUI.Box(rect, String.Empty, m_GUIStyle);
      }
      else
      {
         GUI.Box(m_Rect, String.Empty, m_GUIStyle);
      }
      if (!m_bNeedRender) return;
      GUI.enabled = m_bEnabled;
      // While a parse is in progress only the background box is drawn.
      if (m_IsProcessWord)
      {   
      }
      else {
         // If BeginArea throws, no area was opened, so the method returns without a matching
         // EndArea.
         try {
            GUILayout.BeginArea(m_Rect);
         }
         catch (System.Exception) {
            return;
         }
         // Zeroing the horizontal scrollbar's fixed size hides it, and the vertical one is given
         // m_ScrollBarWidth. GUI.skin is shared by all controls, so both exit paths below restore
         // the original sizes.
         var ori_w = GUI.skin.horizontalScrollbar.fixedWidth;
         var ori_h = GUI.skin.horizontalScrollbar.fixedHeight;
         GUI.skin.horizontalScrollbar.fixedWidth = 0;
         GUI.skin.horizontalScrollbar.fixedHeight = 0;
         var s = GUI.skin.verticalScrollbar.fixedWidth;
         GUI.skin.verticalScrollbar.fixedWidth = m_ScrollBarWidth;
         if( m_PreScrollPos.y > 0 )
            m_ScrollPos.y = m_PreScrollPos.y;
         Vector2 scrollPositionTemp = GUILayout.BeginScrollView( m_ScrollPos , false, false ,GUILayout.Width(m_Rect.width), GUILayout.Height(m_Rect.height));
         // If the scroll view reports a different position than the one requested, nothing is
         // drawn this frame and the next frame draws without re-applying the saved position.
         if(  m_PreScrollPos.y > 0 && scrollPositionTemp.y != m_ScrollPos.y )
         {
            m_PreScrollPos.y = 0;
            GUILayout.EndScrollView();
            GUI.skin.verticalScrollbar.fixedWidth = s;
            GUI.skin.horizontalScrollbar.fixedWidth = ori_w;
            GUI.skin.horizontalScrollbar.fixedHeight = ori_h;
            GUILayout.EndArea();
            return;
         }
         else
         {
            // The saved position has been used once, so it is cleared before drawing.
            m_PreScrollPos.y = 0;
            DoDrawLines();
            GUILayout.EndScrollView();
            GUI.skin.verticalScrollbar.fixedWidth = s;
            GUI.skin.horizontalScrollbar.fixedWidth = ori_w;
            GUI.skin.horizontalScrollbar.fixedHeight = ori_h;
            GUILayout.EndArea();
         }
      }
   }
   
   /// <summary>
   /// Concatenates the wrapped content of MSG phrases only, leaving out links and images. The
   /// result includes the newlines added by wrapping.
   /// </summary>
   public virtual String GetText() {
      String str = String.Empty;
      if (m_Phrases == null) return str;
      foreach (cLayoutPhrase phrase in m_Phrases) {
         if (phrase.type == GUILayoutPhraseType.MSG) {
            str = str + phrase.content;
         }
      }
      return str;
   }
   
   /// <summary>
   /// Lays phrases out as horizontal groups inside one vertical group. A row ends only where a
   /// phrase's content has a newline, so consecutive phrases without newlines flow along the same
   /// row.
   /// </summary>
   private void DoDrawLines() {
      Rect rect = new Rect();
      // The count is rebuilt below from the row breaks actually drawn.
      m_iCurrentLineCount = 0;
      GUILayout.BeginVertical(m_StylePhrase);
      GUILayout.BeginHorizontal();
      
      for(int i = 0; i < m_SpaceLine;i++)
      {
         try
         {
            GUILayout.Label( " " );
            GUILayout.FlexibleSpace();
         }
         catch (System.Exception)
         {}
         GUILayout.EndHorizontal();
         GUILayout.BeginHorizontal();
      
      }
      
      foreach (cLayoutPhrase phrase in m_Phrases) {
         Int32 type = (Int32)phrase.type;
         String[] lines = phrase.content.Split( "\n"[0] );
         if ((m_AndroidFont !=  null) && (phrase.style.font == null))
         {
            phrase.style.font = m_AndroidFont;
         }
         // The font size is replaced for drawing and restored from phrase.fontsize once the
         // phrase's lines are done.
         phrase.style.fontSize = CalcFontSize( phrase.style );
         Int32 iTexIndex = 0;
         foreach (String str in lines) {
            if (str == null) break;
            // Skips the empty segment left by a trailing newline. The row break was already made
            // after the previous segment, so "a\n" draws "a" and ends the row.
            if (iTexIndex == lines.Length - 1 && str.Length == 0) break;
            // A flexible space before each segment and another at each row end push the content to
            // the middle of the row.
            if( m_bAlignToCenter )  GUILayout.FlexibleSpace();
            switch (type)
            {
               case (Int32)GUILayoutPhraseType.MSG:
                  GUILayoutLable(str, phrase, iTexIndex);
                  break;
               case (Int32)GUILayoutPhraseType.LINK:
                  // A click passes the phrase's data to the link handler, for example
                  // "player,Name" from a player tag.
                  if (GUILayoutButton(str, phrase, iTexIndex))
                  {
                     if( m_OnLinkClick != null)
                     m_OnLinkClick(phrase.data);
                  }
                  break;
               case (Int32)GUILayoutPhraseType.IMAGE:
                  // Only the last segment of an image phrase holds the image name. Earlier
                  // segments come from a wrap newline and only produce a row break.
                  if( iTexIndex == lines.Length - 1 )
                  if (m_ImageList != null)
                  {
                     Texture2D[] imageData = (Texture2D[])phrase.data;
                     if (imageData != null)
                     {
                        // Cycles through the animation frames. With 4 frames and a counter of 10,
                        // frame 2 is shown.
                        var k = m_ImageKeyFrame % imageData.Length;
                        GUILayout.Label(imageData[k], phrase.style);
                     }
                     else
                     {
                        GUILayoutLable(str, phrase, iTexIndex);
                     }
                  }
            	   else
                  {
                     GUILayoutLable(str, phrase, iTexIndex);
                  }
                  rect =  GUILayoutUtility.GetLastRect();
                  if( m_ContentMaxHeight < rect.yMax ) m_ContentMaxHeight = rect.yMax;
                  break;
               default:
                  // Unknown phrase types draw nothing and skip the row break and the index step.
                  continue;
            }
            // Every segment except the last ends the current row and opens a new one.
            if( iTexIndex != lines.Length - 1 )
            {
               m_iCurrentLineCount++;
               try
               {
               GUILayout.FlexibleSpace();
               }
               catch (System.Exception)
               {}
               GUILayout.EndHorizontal();
               GUILayout.BeginHorizontal();
            }
            iTexIndex++;
         }
         phrase.style.fontSize = phrase.fontsize;
      }
      GUILayout.EndHorizontal();
      GUILayout.EndVertical();
   }
   
   /// <summary>
   /// Draws one text segment with the phrase's alpha applied to GUI.color, and restores the
   /// previous color afterwards.
   /// </summary>
   private void GUILayoutLable(String str, cLayoutPhrase phrase, Int32 iTexIndex) {
      Color preTextColor = GUI.color;
      Color currentTextColor = GUI.color;
      currentTextColor.a = phrase.alpha;
      GUI.color = currentTextColor;
      Rect rect = new Rect(0, 0, 0, 0);
      // If the font lacks any character of the segment, it asks the font to add the whole string
      // to its texture before drawing.
      if ((m_AndroidFont != null))
      {
         phrase.style.font = m_AndroidFont;
         for (int i = 0; i < str.Length;i++)
         {
            CharacterInfo aChar = new CharacterInfo();
            var rel = phrase.style.font.GetCharacterInfo(str[i] , out aChar);
            if( rel == false )
            {
               phrase.style.font.RequestCharactersInTexture(str);
               break;
            }
         }
      }
      // Mode 1 draws a black copy through layout. The real label is then drawn 1 pixel up-left of
      // it, so the copy shows as a shadow.
      if( m_iShadowMode == 1 )
      {
         GUI.color = new Color(0, 0, 0, phrase.alpha);
         try
         {
            GUILayout.Label(new GUIContent(str), phrase.style);
         }
         catch (System.Exception)
         {}
      }
      else if( m_iShadowMode == 2 )
      {
         // Mode 2 draws a dark copy plus three more at -2 offsets, so the dark copies show around
         // the real label drawn at -1.
         GUI.color = new Color(0.1f, 0.1f, 0.1f, phrase.alpha);
         GUILayout.Label(new GUIContent(str), phrase.style);
         rect = GUILayoutUtility.GetLastRect();
         GUI.Label(new Rect(rect.x - 2, rect.y - 2 , rect.width, rect.height), str, phrase.style);
         GUI.Label(new Rect(rect.x - 2, rect.y  , rect.width, rect.height), str, phrase.style);
         GUI.Label(new Rect(rect.x  , rect.y - 2 , rect.width, rect.height), str, phrase.style); 
      }
      // Without a shadow mode, only a layout rect is reserved here, and the text is drawn once
      // below.
      if (m_iShadowMode != 1 && m_iShadowMode != 2)
         rect = GUILayoutUtility.GetRect(new GUIContent(str), phrase.style);
      // Mode 1 never sets rect, so its width is 0 and the rect of the shadow label is used.
      if (rect.width == 0)
         rect = GUILayoutUtility.GetLastRect();
      GUI.color = currentTextColor;
      GUI.Label(new Rect(rect.x - 1, rect.y - 1, rect.width, rect.height), str, phrase.style);
      GUI.color = preTextColor;
      rect = GUILayoutUtility.GetLastRect();
   	if(m_ContentMaxHeight < rect.yMax) m_ContentMaxHeight = rect.yMax;
   }
   
   /// <summary>
   /// Draws a link as a layout button. Any exception from the button is swallowed and treated as no
   /// click.
   /// </summary>
   private Boolean GUILayoutButton(String str, cLayoutPhrase phrase, Int32 iTexIndex) {
      GUIStyle style = phrase.style;
      Boolean result = false;
      Rect rect = new Rect();
      Boolean pClick = false;
      try
      {
         pClick = GUILayout.Button(new GUIContent(str), phrase.style);
      }
      catch (System.Exception)
      {}
      // A click counts only when this widget holds the desktop focus.
      if (pClick && cGUIDesktop.g_Focus == this) result = true;
      rect = GUILayoutUtility.GetLastRect();
   	if(m_ContentMaxHeight < rect.yMax) m_ContentMaxHeight = rect.yMax;
      return result;
   }
   
   /// <summary>
   /// Returns how many characters from iCheckPos form one unit for wrapping: a run of ASCII
   /// letters, capped at m_MaxEnglishLen, or 1 for any other character. In "Hello world" at
   /// position 0 it stops at the space and returns 5.
   /// </summary>
   private Int32 CheckWordSize(String strText, Int32 iCheckPos) {
      Int32 sz = 0;
      char c = strText[iCheckPos];
      if ('A' <= c && c <= 'Z' || 'a' <= c && c <= 'z') {
         for (Int32 i = iCheckPos; true; ) {
            sz = (i - iCheckPos) + 1;
            if (sz > m_MaxEnglishLen) {
               sz = m_MaxEnglishLen;
               Debug.Log("oversize English word");
               break;
            }
            if (i + 1 > strText.Length - 1) {
               break;
            }
            c = strText[++i];
            if (!('A' <= c && c <= 'Z' || 'a' <= c && c <= 'z')) {
               break;
            }
         }
      }
      else sz = 1;
      return sz;
   }
   /// <summary>
   /// An empty name returns null. A successful load is stored in the shared static cache, so later
   /// calls with that name skip Resources.Load, while a failed load returns null and caches
   /// nothing.
   /// </summary>
   private Texture2D[] GetImage(String strName) {
      if (strName == String.Empty) return null;
      Texture2D[] textureAry;
      if (( m_ImageList != null) && m_ImageList.TryGetValue(strName, out textureAry)) {
         return textureAry;
      }
      String resName;
      List<Texture2D> listTexture = new List<Texture2D>();
      for (Int32 i = 0; i < 1; i++) {
         resName = String.Format(m_ImageNameFormat, strName, i);
	 resName = strName; 
         Texture2D tex = (Resources.Load(resName, typeof(Texture2D))) as Texture2D;
         if (tex) listTexture.Add(tex);
         else {
            break;
         }
      }
      if( listTexture.Count == 0 )
         textureAry = null;
      else
      {
         textureAry = ( Texture2D[] )listTexture.ToArray();
         if( m_ImageList == null )
            m_ImageList = new Dictionary<String, Texture2D[]>();
         m_ImageList.Add( strName, textureAry );
      }
      return textureAry;
   }
   
   /// <summary>
   /// Rebuilds phrase.content from phrase.contentSrc by inserting newlines, so the rows fit the
   /// widget width minus the scrollbar. Because it always starts from contentSrc, it can be rerun
   /// on resize.
   /// </summary>
   private void FormatPhrases(cLayoutPhrase phrase) {
      Vector2 v;
      Int32 curNumLine = 0;
      float width = ( m_Rect.width - m_ScrollBarWidth );
      Int32 type = (Int32)phrase.type;
      String pContentSrc = phrase.contentSrc;
      // Measures with a copy of the style, so setting the computed font size does not change
      // phrase.style.
      GUIStyle r = new GUIStyle(phrase.style);
      String[] pSplitLines = pContentSrc.Split( "\n"[0] );
      String strNewContent = String.Empty;
      curNumLine += pSplitLines.Length - 1;
      GUIContent pCheck = null;
      r.fontSize = CalcFontSize( phrase.style );
      for (Int32 iLine = 0; iLine < pSplitLines.Length; iLine++) {
      String pLine = pSplitLines[iLine];
      // Each source newline starts a new row, so the running width goes back to zero.
      if (iLine != 0 && type != (Int32)GUILayoutPhraseType.IMAGE)
      {
         m_FinalW = 0;
      	strNewContent = strNewContent + "\n";
      }
      // For an image phrase, the image name is the last segment. Its data is replaced by the
      // loaded texture array, which is what DoDrawLines casts it to.
      if( type == (Int32)GUILayoutPhraseType.IMAGE )
      {
         if (iLine != pSplitLines.Length - 1) continue;
         phrase.data = GetImage(pLine);
         if ((phrase.data != null))
         {
            Texture2D[] imageData = (Texture2D[])phrase.data;
            if (imageData != null)
               pCheck = new GUIContent(imageData[0]);
            else
               pCheck = new GUIContent(pLine);
         }
         else
            pCheck = new GUIContent(pLine);
      }
      else
      {
         pCheck = new GUIContent(pLine);
      }
      v = r.CalcSize(pCheck);
      
      // If the whole segment fits after what the row already holds, it is appended as is.
      if (m_FinalW + v[0] <= width) {
         m_FinalW += v[0];
      }
      else if( type == (Int32)GUILayoutPhraseType.IMAGE )
      {
         // An image that does not fit is moved to a new row, and that row's width becomes the
         // image's own width.
         pLine = "\n" + pLine;
         Debug.Log("emo return");
         m_FinalW = v[0];
         curNumLine++;
      }
      else {
         // spaceW begins as the width of the whole segment, and each row break subtracts the width
         // placed on the row before it.
         float spaceW = v[0];
         Int32 totalW = 0;
         Int32 checkLen = 0;
         float preTotalW = 0;
         // An empty segment has nothing to wrap, and skipping here also leaves it out of
         // strNewContent.
         if (pLine.Length == 0) {
            continue;
         }
         while (true) {
            Int32 checkPos = totalW + checkLen;
            Int32 checkCount = CheckWordSize(pLine, checkPos);
            pCheck.text = pLine.Substring(totalW, checkLen + checkCount);
            v = r.CalcSize(pCheck);
            // A break is inserted only if something is already on the row. Without this check, a
            // single unit wider than the row would get breaks inserted forever.
            if (m_FinalW + v[0] > width && (checkLen > 0 || m_FinalW > 0)) {
               pLine = pLine.Insert(checkPos, "\n");
               totalW = checkPos + 1;
               m_FinalW = 0;
               checkLen = 0;
               spaceW -= preTotalW;
               spaceW += 0;
               curNumLine++;
            }
            else {
               preTotalW = v[0];
               checkLen += checkCount;
               // Stops once the segment is consumed or the unplaced remainder fits. For example,
               // with a width of 100, a 250-wide line breaks after about 95 and 90, leaving 65,
               // which fits.
               if (totalW + checkLen >= pLine.Length || m_FinalW + spaceW <= width) {
                  break;
               }
            }
         }
         // The remainder estimate becomes the used width of the last row, so the next phrase
         // continues from there.
         m_FinalW = spaceW;
      }
      strNewContent = strNewContent + pLine;
      }
      phrase.content = strNewContent;
      String[] strSplit = strNewContent.Split( "\n"[0]);
      // Adds one line per newline segment, not counting a trailing empty one.
      m_iCurrentLineCount += strSplit.Length;
      if (strSplit.Length > 0)
      if ( strSplit[strSplit.Length-1].Length == 0)
      m_iCurrentLineCount--;
   }
   
   public override void OnReady() {
   	// Line breaking is done by FormatPhrases, which inserts explicit newlines.
   	SetWordWrap(false);
   }

   /// <summary>
   /// A new width changes every break, so all phrases are rewrapped from their source text with the
   /// count and the running width reset first.
   /// </summary>
   public override void OnResize() {
      if (m_Phrases == null) return;
      m_iCurrentLineCount = 0;
      m_FinalW = 0;
      foreach (cLayoutPhrase phrase in m_Phrases) {
      FormatPhrases(phrase);
   	}
   }
   
   /// <summary>
   /// Flushes the queue in order, wrapping each phrase before adding it, so m_FinalW flows from one
   /// phrase into the next.
   /// </summary>
   public virtual void AppendPhraseAdd() {
      if (m_PhrasesFrameAdd == null || m_PhrasesFrameAdd.Count == 0) return;
      Int32 CountNum = m_PhrasesFrameAdd.Count;
      for( int iNum = 0; iNum < CountNum;iNum++ )
      {
         cLayoutPhrase cPhrase = m_PhrasesFrameAdd[iNum];
         if( cPhrase == null )
            return;
      	if (m_Phrases == null) m_Phrases = new List<cLayoutPhrase>();
      	if (m_ScrollToBottom) ScrollToBottom();
      	FormatPhrases(cPhrase);
      	m_Phrases.Add(cPhrase);
      }
   	m_PhrasesFrameAdd.Clear();
   }
   
   /// <summary>
   /// Only queues the phrase. It becomes visible after the next OnUpdate.
   /// </summary>
   public virtual void AppendPhrase(cLayoutPhrase phrase) {
      if(m_PhrasesFrameAdd == null ) m_PhrasesFrameAdd = new List<cLayoutPhrase>();
      m_PhrasesFrameAdd.Add( phrase );
   }
   
   /// <summary>
   /// Empty strings are dropped. The style is copied, so callers can keep changing theirs, and its
   /// font size is saved for restoring after each draw.
   /// </summary>
   public virtual void AppendMsg(String strMsg, GUILayoutPhraseType iType, object data, GUIStyle style) {
      if (strMsg.Length == 0) return;
      cLayoutPhrase phrase = new cLayoutPhrase();
      phrase.type = iType;
      phrase.contentSrc = strMsg;
      phrase.style = new GUIStyle(style);
      phrase.data = data;
      phrase.fontsize = (Int32)style.fontSize;
      AppendPhrase(phrase);
   }
   
   /// <summary>
   /// Destroys the textures held in each phrase's tex array, then empties the list and resets
   /// scroll, width and line count.
   /// </summary>
   protected virtual void ClearAll_Internal() {
      if (m_Phrases != null) {
         Int32 LineCount = m_Phrases.Count;
         for( int i = 0; i<LineCount;i++ )
         {
            if( m_Phrases[i].tex != null )
            {
                  Int32 TexCount = m_Phrases[i].tex.Length;
                  for( int j = 0; j < TexCount; j++ )
                  {
                     GameObject.DestroyImmediate( m_Phrases[i].tex[j] );
                     m_Phrases[i].tex[j] = null;
                  }
               m_Phrases[i].tex = null;
            }
         }
      	m_Phrases.Clear();
      }
   	m_ContentMaxHeight = 0;
   	m_ScrollPos = new Vector2(0, 0);
   	m_FinalW = 0;
   	m_bClearAll = false;
      m_iCurrentLineCount = 0;
   }
   
   /// <summary>
   /// Queued phrases are dropped at once, while shown phrases stay until the next OnUpdate runs the
   /// deferred clear.
   /// </summary>
   public virtual void ClearAll() {
   	m_bClearAll = true;
   	if( m_PhrasesFrameAdd != null ) m_PhrasesFrameAdd.Clear();
      m_ScrollPos = Vector2.zero;
   }
   public virtual void ScrollToBottom() {
   	m_ScrollToBottom = true;
   }
   /// <summary>
   /// Writes the color into the caller's style, so the next phrase built from that style starts
   /// from this color again.
   /// </summary>
   public virtual void AddNormalMsg(GUIStyle style, String str, Color color) {
      style.normal.textColor = color;
      AppendMsg(str, GUILayoutPhraseType.MSG, null, style);
   }
   
   /// <summary>
   /// Parses a tagged string into queued phrases and saves the scroll position so the next paint
   /// can restore it.
   /// </summary>
   public virtual void ParseMsg(String str) {
      if (str == null ) return;
      if (str.Length <= 0) return;
      m_PreScrollPos = m_ScrollPos;
      m_IsProcessWord = true;
      // The added newline makes every parsed message end its own row.
      str = str + "\n";
      GUIStyle newStyle = new GUIStyle();
      newStyle.normal.textColor = m_GUIStyle.normal.textColor;
      newStyle.fontSize = m_GUIStyle.fontSize;
      // Each ParseIt call consumes text up to the end of one tag, or everything when no complete
      // tag remains.
      Int32 pos = 0;
      while (pos < str.Length) pos = ParseIt(newStyle, str, pos);
      m_IsProcessWord = false;
   }
   
   /// <summary>
   /// Works like ParseMsg but uses ParseItForChannel, which knows four tags and prefixes item link
   /// data with "item,".
   /// </summary>
   public virtual void ParseMsgForChannel(String str) {
      if (str == null ) return;
      if (str.Length <= 0) return;
      m_PreScrollPos = m_ScrollPos;
      m_IsProcessWord = true;
      str = str + "\n";
      GUIStyle newStyle = new GUIStyle();
      newStyle.normal.textColor = m_GUIStyle.normal.textColor;
      newStyle.fontSize = m_GUIStyle.fontSize;
      Int32 pos = 0;
      while (pos < str.Length) pos = ParseItForChannel(newStyle, str, pos);
      m_IsProcessWord = false;
   }
   
   private Int32 ParseItForChannel(GUIStyle style, String str, Int32 pos) {
      String[] cmdTag = new String[]{"[item:", "<color:", "<image:", "<player:"};
      Int32 minPos = str.Length;
      Int32 matchType = -1;
      Int32 i = 0;
      // Keeps the earliest tag at or after pos. If none matches, i ends equal to the tag count.
      for (i = 0; i < cmdTag.Length; i++) {
         Int32 findPos = str.IndexOf(cmdTag[i], pos);
         if (findPos >= 0 && findPos < minPos) {
            matchType = i;
            minPos = findPos;
         }
      }
      if (matchType != -1) {
         i = matchType;
      }
      if (i >= cmdTag.Length) {
         AddNormalMsg(style, str.Substring(pos), m_GUIStyle.normal.textColor);
         return str.Length;
      }
      Int32 endPos = -1;
      // Item tags close with ']' and all other tags with '>'.
      if (i == 0) endPos = str.IndexOf("]", minPos + 1);
      else endPos = str.IndexOf(">", minPos + 1);
      // A tag without a closing delimiter is shown as plain text together with everything after
      // it.
      if (endPos < 0) {
         AddNormalMsg(style, str.Substring(pos), m_GUIStyle.normal.textColor);
         return str.Length;
      }
      // Text before the tag goes out as a plain message in the current default color.
      AddNormalMsg(style, str.Substring(pos, minPos - pos), m_GUIStyle.normal.textColor);
      Int32 cmdMatch = i;
      Int32 cmdLen = cmdTag[i].Length;
      Int32 paramLen = endPos - (minPos + cmdLen);
      String cmdParam = str.Substring(minPos + cmdLen, paramLen);
      if (cmdMatch == 0) {
         String[] paramAry = cmdParam.Split( char.Parse( "," ) );
         Int32 itemId;
         if (!int.TryParse( paramAry[0], out itemId )) return endPos + 1;
         cEquipItem equipItem = new cEquipItem(itemId);
         String showTxt = "[" + equipItem.GetItemName() + "]";
         String data = "item," + cmdParam;
         // The link takes the item's quality color. AddNormalMsg resets the style's color for the
         // next plain text.
         style.normal.textColor = cGUIDesktop.g_GUIColor[equipItem.GetQualityColor()];
         AppendMsg(showTxt, GUILayoutPhraseType.LINK, data, style);
      }
      else if (cmdMatch == 1) {
         Color txtColor = new Color();
         // A color tag changes m_GUIStyle itself, so it colors all later plain text and later
         // messages. An unknown name falls back to a fixed table entry.
         if (cGUIDesktop.g_GUIColor.TryGetValue(cmdParam, out txtColor)) m_GUIStyle.normal.textColor = txtColor;
         else m_GUIStyle.normal.textColor = cGUIDesktop.g_GUIColor["90701001"];
      }
      else if (cmdMatch == 2) {
      }
      else if (cmdMatch == 3) {
         String showTxt = "[" + cmdParam + "]";
         String data = "player," + cmdParam;
         AppendMsg(showTxt, GUILayoutPhraseType.LINK, data, style);
      }
      // Parsing resumes right after the closing delimiter.
      return endPos + 1;
   }
   /// <summary>
   /// For example, "hi &lt;color:red&gt;x\n" first queues "hi " and switches the default color, and
   /// the next call queues "x\n" in that color.
   /// </summary>
   private Int32 ParseIt(GUIStyle style, String str, Int32 pos) {
      String[] cmdTag = new String[]{"[item:", "<color:", "<image:", "<player:","[combat_report:","[player:"};
      Int32 minPos = str.Length;
      Int32 matchType = -1;
      Int32 i = 0;
      for (i = 0; i < cmdTag.Length; i++) {
         Int32 findPos = str.IndexOf(cmdTag[i], pos);
         if (findPos >= 0 && findPos < minPos) {
            matchType = i;
            minPos = findPos;
         }
      }
      if (matchType != -1) {
         i = matchType;
      }
      if (i >= cmdTag.Length) {
         AddNormalMsg(style, str.Substring(pos), m_GUIStyle.normal.textColor);
         return str.Length;
      }
      Int32 endPos = -1;
      // The three bracket-style tags close with ']', and the angle-bracket tags close with '>'.
      switch(i)
      {
         case 0:
         case 4:
         case 5:
            endPos = str.IndexOf("]", minPos + 1);
            break;
         default:
            endPos = str.IndexOf(">", minPos + 1);
            break;
      }
      if (endPos < 0) {
         AddNormalMsg(style, str.Substring(pos), m_GUIStyle.normal.textColor);
         return str.Length;
      }
      AddNormalMsg(style, str.Substring(pos, minPos - pos), m_GUIStyle.normal.textColor);
      Int32 cmdMatch = i;
      Int32 cmdLen = cmdTag[i].Length;
      Int32 paramLen = endPos - (minPos + cmdLen);
      String cmdParam = str.Substring(minPos + cmdLen, paramLen);
      if (cmdMatch == 0) {
         String[] paramAry = cmdParam.Split( char.Parse( "," ) );
         // Only the first comma field is used as the item id; a tag whose id is not an integer is
         // skipped. The full parameter is kept as the link data.
         Int32 itemId;
         if (!int.TryParse( paramAry[0], out itemId )) return endPos + 1;
         cEquipItem equipItem = new cEquipItem(itemId);
         String showTxt = equipItem.GetItemName();
         String data = cmdParam;
         style.normal.textColor = cGUIDesktop.g_GUIColor[equipItem.GetQualityColor()];
         AppendMsg(showTxt, GUILayoutPhraseType.LINK, data, style);
      }
      else if (cmdMatch == 1) {
         Color txtColor = new Color();
         if (cGUIDesktop.g_GUIColor.TryGetValue(cmdParam, out txtColor)) m_GUIStyle.normal.textColor = txtColor;
         else m_GUIStyle.normal.textColor = cGUIDesktop.g_GUIColor["90701001"];
      }
      else if (cmdMatch == 2) {
         // An image tag adds a phrase only if its texture loads. FormatPhrases later replaces the
         // single texture stored here with the full array.
         Texture2D[] effData = GetImage(cmdParam);
         if (effData != null) AppendMsg(cmdParam, GUILayoutPhraseType.IMAGE, effData[0], style);
      }
      else if (cmdMatch == 3) {
         String showTxt = "[" + cmdParam + "]";
         String data = "player," + cmdParam;
         AppendMsg(showTxt, GUILayoutPhraseType.LINK, data, style);
      }
      else if (cmdMatch == 4) {
         String showTxt = "[]";
         // Without the string table the link label stays "[]".
         if (main.g_StringTable != null)
            showTxt = "[" + main.g_StringTable.GetMessage("UIWarChallenge_0006") + "]";
         String data = "combat_report," + cmdParam;
         AppendMsg(showTxt, GUILayoutPhraseType.LINK, data, style);

      }
      else if (cmdMatch == 5) {
         String showTxt = "[" + cmdParam + "]";
         String data = "player," + cmdParam;
         AppendMsg(showTxt, GUILayoutPhraseType.LINK, data, style);

      }
      return endPos + 1;
   }
   /// <summary>
   /// VIM mode also centers each row.
   /// </summary>
   public virtual void SetVIMMode(Boolean mode) {
      m_IsVIMMode = mode;
      m_bAlignToCenter = mode;
   }
   public virtual void SetChatMode(Boolean mode) {
      m_IsChatMode = mode;
      // Chat mode keeps phrases for 5 s and fades them over 1.5 s, replacing the 2 s keep time set
      // by the constructor.
      m_fFadeOutKeepTime = 5f;
      m_fFadeOutTime = 1.5f;
   }
   
   public override void OnMouseUp(cGUIBase obj) {
   	m_TimeAfterMouseUp = 0;
   }
   public override void OnMouseDown(cGUIBase obj) {
   	// Enables drag-scrolling until the mouse is released.
   	m_TimeAfterMouseUp = cGUILayout.m_AutoStopTime;
   }
   public override void OnMouseMove(cGUIBase obj) {
   	if( m_TimeAfterMouseUp > 0)
      	m_ScrollPos.y = m_ScrollPos.y - cGUIDesktop.g_MousePosDelta.y;
   }
   public virtual void UpdateAutoScroll() {
      // Horizontal scrolling is kept at zero every frame.
      m_ScrollPos.x = 0;
   }
}
