/*
 * Shows a string as lines wrapped to its width and, when editable, takes typed characters. Setting
 * Text marks the layout dirty, and Render rebuilds the lines with RebuildLines from the current
 * bounds when they are dirty or were never built, then stacks them by the vertical alignment.
 * Bounds changes, layout invalidation and a new foreground also mark the lines dirty. Type sends
 * characters to the static Focused block, which tapping an editable block sets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Alvatec.Framework;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using int32=System.Int32;
using UIKit;
using Alvatec.Framework.Threading;
using numf = System.Single;

namespace Alvatec.InfiniteRunway
{
	public class TextBlock:BindableUIControl
	{
		protected bool pressed;
		bool isEditable;
		string editPlaceholderText;
		string text;
		string[] line;
		/// <summary>
		/// Set by text, bounds, layout or foreground changes, and cleared only by RebuildLines.
		/// </summary>
		bool textDirty;
		/// <summary>
		/// Null until the first Render with non-empty text.
		/// </summary>
		List<string>lines;
		bool windowShown;
		bool showPlaceHolderTextInEditBox;
		
		Framework.HorizontalAlignment horizontalAlignment;
		TextWrapping textWrapping;
		bool shadow, clipToBounds;
		Color foreground;
		bool showbackground;
		bool showOutline;
		Color backgroundColor;
		Color outlineColor;
		
		bool isPassword;
		bool disableEllipsis;
		Framework.VerticalAlignment verticalAlignment;
		bool fitToContent;
		/// <summary>
		/// Type raises TextChanging before changing the text; UpdateText raises TextChanged after
		/// any real change.
		/// </summary>
		public event EventHandler<TextChangedEventArgs> TextChanging = delegate { };
		public event EventHandler<EventArgs> TextChanged = delegate { };
		public event EventHandler Clicked = delegate { };
		public Framework.HorizontalAlignment TextAlignment { set { horizontalAlignment = value; } }
		public TextWrapping TextWrapping { set { this.textWrapping = value; } }
		public bool ClipToBounds { set { this.clipToBounds = value; } }
		public bool DisableEllipsis { set { disableEllipsis = value; } }
		public string Text { get { return text; } set { UpdateText ( value ); } }

		/// <summary>
		/// Fills lines by measuring with FontSize against localBounds.Width. Without wrapping, the
		/// whole text is one paragraph and one word, so it stays a single line unless it is wider
		/// than the bounds, in which case it is broken by characters.
		/// </summary>
		void RebuildLines ( RenderingContext context, string text, Rectangle localBounds )
		{
			String currentLine = String.Empty;
			lines = new List<String> ();

			bool wordWrap = textWrapping == TextWrapping.Wrap || textWrapping == TextWrapping.WrapWithOverflow;
			
			int maxSize = localBounds.Width;
			// A zero width would make every character overflow, so it is treated as 10000 px.
			if ( maxSize == 0 )
				maxSize = 10000;

			bool useParagraphs = wordWrap;
			List<String> paragraphs;

			// Only when wrapping is each newline its own paragraph; each paragraph ends its own
			// line, and an empty paragraph gives an empty line.
			if ( useParagraphs )
				paragraphs = new List<String> ( text.Split ( new char [] {'\n'} ) );
			else
			{
				paragraphs = new List<string> { text };
			}

			foreach ( var p in paragraphs )
			{
				// Process each word
				string[] words;
				if ( wordWrap )
					words = p.Split ( new char [] {' '} );
				else
					words = new string [] { p };

				foreach ( var word in words )
				{
					// Broken pieces are added straight to lines, after the line pending before
					// them, so they never share a line with the words around them.
					if ( context.MeasureString ( word, FontSize ).X > maxSize )
					{
						if ( currentLine != String.Empty )
							lines.Add ( currentLine.TrimEnd ( ' ' ) );
						currentLine = String.Empty;
						String subString = String.Empty;
						foreach ( var c in word )
						{
							if ( context.MeasureString ( subString + c, FontSize ).X > maxSize )
							{
								lines.Add ( subString );
								subString = String.Empty + c;
							}
							else
								subString += c;
						}
						if ( subString != string.Empty )
							lines.Add ( subString );
						continue;
					}

					// The strict comparison sends a word whose line would be exactly maxSize wide
					// to the next line.
					if ( context.MeasureString ( currentLine + " " + word, FontSize ).X < maxSize )
					{
						currentLine += word + " ";
					}
					else
					{
						// The pending line loses its trailing space, and the word that did not fit
						// starts the next line.
						currentLine = currentLine.TrimEnd ( ' ' );
						// Add the line
						lines.Add ( currentLine );
						currentLine = word + " ";
					}
				}

				// The rest of the paragraph is added even when empty, so each paragraph yields at
				// least one line.
				currentLine = currentLine.TrimEnd ( ' ' );
				lines.Add ( currentLine );
				currentLine = String.Empty;
			}
			textDirty = false;
		}

		public bool ShowPlaceHolderTextInEditBox { set { showPlaceHolderTextInEditBox = value; } }
		public string EditPlaceholderText { set { editPlaceholderText = value; } }

		public bool ShowBackground { set { showbackground = value; } }
		public bool ShowOutline { set { showOutline = value; } }
		public Color BackgroundColor { set { backgroundColor = value; } }
		public Color OutlineColor { set { outlineColor = value; } }
		
		public TextBlock ()
		{
			foreground = UIResources.TextForegroundColor;
		}

		internal override void OnTap ( TouchActionEventArgs e )
		{
			base.OnTap ( e );
			// Focus is taken before Clicked is raised, so handlers already see this block as
			// Focused.
			if ( isEditable )
				Focused = this;
			Clicked ( this, EventArgs.Empty );
		}

		/// <summary>
		/// The editable text block last tapped, which typed text goes to.
		/// </summary>
		public static TextBlock Focused { get; set; }

		/// <summary>
		/// Types a character into the focused text block; a backspace takes the last one away.
		/// </summary>
		public static void Type ( char c )
		{
			TextBlock block = Focused;
			// Nothing happens when no block has focus, the focused block is hidden, or the
			// character is a control character other than backspace.
			if ( block == null || !block.IsVisible || ( char.IsControl ( c ) && c != '\b' ) )
				return;
			string current = block.text ?? string.Empty;
			// Backspace on empty text does nothing and raises no TextChanging.
			if ( c == '\b' && current.Length == 0 )
				return;
			block.TextChanging ( block, new TextChangedEventArgs () );
			// The change goes through the Text setter, so TextChanged is raised and the lines are
			// marked dirty.
			block.Text = c == '\b' ? current.Substring ( 0, current.Length - 1 ) : current + c;
		}

		private void UpdateText ( string text )
		{
			// An equal string returns here, with no event and no rebuild.
			if ( this.text == text )
				return;
			this.text = text;
			textDirty = true;
			TextChanged ( this, EventArgs.Empty );
		}

		/// <summary>
		/// A text block shows what it is bound to as its text.
		/// </summary>
		protected override void UpdateDataContext ()
		{
			// A null DataContext gives null text, which Render skips after drawing the background.
			Text = DataContext == null ? null : DataContext.ToString ();
			base.UpdateDataContext ();
		}

		internal override void InvalidateLayout ()
		{
			textDirty = true;
		}

		protected override void OnBoundsChanged ()
		{
			this.textDirty = true;
		}

		public override void Update ( float p )
		{
			base.Update ( p );
		}

		void Callback ( IAsyncResult ar )
		{
		}

		public override void SetBinding ( object parent, string propertyName )
		{
		}

		/// <summary>
		/// Draws the background and outline when shown, then the lines placed by the vertical
		/// alignment, each aligned by TextAlignment.
		/// </summary>
		public override void Render ( RenderingContext context )
		{
			Rectangle bounds = Bounds;
			if ( showbackground )
				context.DrawRectangle ( bounds, backgroundColor );
			if ( showOutline )
			{
				context.DrawRectangle ( new Rectangle ( bounds.X, bounds.Y, bounds.Width, 1 ), outlineColor );
				context.DrawRectangle ( new Rectangle ( bounds.X, bounds.Bottom - 1, bounds.Width, 1 ), outlineColor );
			}
			// With no text, only the background and outline are drawn and the lines are not
			// rebuilt.
			if ( string.IsNullOrEmpty ( text ) )
				return;
			if ( textDirty || lines == null )
				RebuildLines ( context, isPassword ? new string ( '*', text.Length ) : text, bounds );
			// "Ag" spans ascender to descender, and rounding up gives a whole-pixel line height.
			int lineHeight = (int)Math.Ceiling ( context.MeasureString ( "Ag", FontSize ).Y );
			// Fitted to its content, the block is as tall as its lines and margins, so the control
			// around it can take that height.
			if ( fitToContent )
				Height = lines.Count * lineHeight + Margin.Top + Margin.Bottom;
			int y = bounds.Y;
			// Centred: with 100 px of height and 3 lines of 20 px, the first line starts 20 px
			// down. If the lines are taller than the bounds, the offset is negative and they start
			// above the bounds.
			if ( verticalAlignment == Framework.VerticalAlignment.Center )
				y += ( bounds.Height - lines.Count * lineHeight ) / 2;
			else if ( verticalAlignment == Framework.VerticalAlignment.Bottom )
				y += bounds.Height - lines.Count * lineHeight;
			Trimming trimming = disableEllipsis ? Trimming.None : Trimming.CharacterEllipsis;
			foreach ( string textLine in lines )
			{
				var lineBounds = new Rectangle ( bounds.X, y, bounds.Width, lineHeight );
				// The black copy 1 px down and right is drawn first, so the text lies over it.
				if ( shadow )
					context.DrawString ( Font, FontSize, textLine, new Rectangle ( lineBounds.X + 1, lineBounds.Y + 1, lineBounds.Width, lineHeight ), horizontalAlignment, Framework.VerticalAlignment.Top, trimming, clipToBounds, Color.Black );
				context.DrawString ( Font, FontSize, textLine, lineBounds, horizontalAlignment, Framework.VerticalAlignment.Top, trimming, clipToBounds, foreground );
				y += lineHeight;
			}
		}

		public bool Shadow { set { shadow = value; } }
		public Color Foreground { set { this.foreground = value; this.textDirty = true; } }
		public bool IsPassword { set { isPassword = value; } }
		public Framework.VerticalAlignment VerticalTextAlignment { set { verticalAlignment = value; } }
		public bool IsEditable { set { isEditable = value; } }

		public bool FitToContent {  set { fitToContent = value; } }
	}
}
