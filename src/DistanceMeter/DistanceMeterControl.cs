/*
 * A Windows Forms control that turns scrolling the mouse wheel while the middle button is held
 * into a distance reading, and draws a grid of LCD-style characters over a background image.
 * Pressing the middle button resets the wheel total and starts a measurement. Each wheel step
 * while it is held adds to the total and raises DistanceMeasuring. Releasing the button raises
 * DistanceMeasured and then DistanceMeasuring with the final value. WriteString and Clear change
 * the character grid, and Paint positions, styles and draws every cell, so the constructor must
 * build the grid before either is used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DistanceMeter
{    
    /// <summary>
    /// Distance meter UI control.
    /// </summary>
    public class DistanceMeterControl : UserControl
    {       
        /// <summary>
        /// Event is triggered when the user measured a distance.
        /// </summary>        
        public event DistanceMeasuredHandler DistanceMeasured;

        /// <summary>
        /// Event is triggered while the user is measuring a distance.
        /// </summary>
        public event DistanceMeasuringHandler DistanceMeasuring;

        /// <summary>
        /// Point colours and sizes are kept here and copied onto every character on each paint, not
        /// when a character is created.
        /// </summary>
        private Color emptyPointColor = Color.FromArgb(255, 192, 192, 192);
        private Color usedPointColor = Color.FromArgb(255, 0, 0, 255);
        private int pointSize = 2;
        private int distanceBetweenPoints = 1;

        /// <summary>
        /// The font table is passed only to LCDFont.GetWidth and GetHeight to size one character in
        /// points.
        /// </summary>
        private byte[] font = Font1.Font;
        private Color backGroundColor = Color.FromArgb(255, 255, 255, 0);
        private int numberOfColomns = 24;
        private int numberOfRows = 2;
        private int distanceBetweenCharacters = 2;

        /// <summary>
        /// Pixel offset of the display rectangle's top-left corner inside the control.
        /// </summary>
        private int left = 15;
        private int top = 26;

        /// <summary>
        /// Wheel delta summed since the last middle-button press; both events report its negation,
        /// so two +120 notches give deltaSum 240 and a reported -240.
        /// </summary>
        private double deltaSum = 0;
        private bool wheelPressed = false;

        /// <summary>
        /// Indexed [column, row] and filled with one LCDCharacter per cell by
        /// RowsOrColomnsNumberChanged.
        /// </summary>
        private LCDCharacter[,] characters;        
        private int characterWidth;
        private int characterHeight;
        private int displayWidth;
        private int displayHeight;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Distance meter control.
        /// </summary>        
        public DistanceMeterControl()
        {            
			InitializeComponent();

            // Initialization
            characterWidth = (pointSize + distanceBetweenPoints) * LCDFont.GetWidth(font) - distanceBetweenPoints;
            // A character is N points of pointSize joined by N-1 gaps of distanceBetweenPoints;
            // with these defaults, a font 5 points wide would give 3*5-1 = 14 pixels.
            characterHeight = (pointSize + distanceBetweenPoints) * LCDFont.GetHeight(font) - distanceBetweenPoints;
            // The character gap lies only between cells, so 24 columns give
            // (characterWidth+2)*24-2 pixels with no trailing gap.
            displayWidth = (characterWidth + distanceBetweenCharacters) * numberOfColomns - distanceBetweenCharacters;
            displayHeight = (characterHeight + distanceBetweenCharacters) * numberOfRows - distanceBetweenCharacters;
            // Allocates the grid that WriteString, Clear and Draw index directly.
            RowsOrColomnsNumberChanged();

            //Handling mouse events
            MouseWheel += new MouseEventHandler(LocalMouseWheel);
            MouseUp += new MouseEventHandler(LocalMouseUp);
            MouseDown += new MouseEventHandler(LocalMouseDown);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// DistanceMeterControl
			// 
			this.BackgroundImage = global::DistanceMeter.Properties.Resources.DistanceMeterTable;
			this.DoubleBuffered = true;
			this.Name = "DistanceMeterControl";
			this.Size = new System.Drawing.Size(412, 100);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.DistanceMeterControl_Paint);
			this.ResumeLayout(false);

		}

		#endregion

		private void LocalMouseWheel(object sender, MouseEventArgs e)
        {
            // Wheel movement without the middle button held is ignored.
            if (wheelPressed)
            {
                deltaSum += e.Delta;               
                OnDistanceMeasuring(new DistanceMeasuringEventArgs(-deltaSum));                
            }
        }

        private void LocalMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle)
            {
                // The total is reset before reporting, so listeners see 0 when a measurement
                // starts.
                deltaSum = 0;
                wheelPressed = true;
                OnDistanceMeasuring(new DistanceMeasuringEventArgs(-deltaSum));                
            }
        }

        private void LocalMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle)
            {
                wheelPressed = false;
                // DistanceMeasured fires first, then DistanceMeasuring with the same final value,
                // so a live display ends on the committed distance.
                OnDistanceMeasured(new DistanceMeasuredEventArgs(-deltaSum));
                OnDistanceMeasuring(new DistanceMeasuringEventArgs(-deltaSum));
            }
        }

        private void OnDistanceMeasured(DistanceMeasuredEventArgs e)
        {
            if (DistanceMeasured != null)
            {
                // The sender passed is a new object rather than this control, so handlers cannot
                // identify the control through it.
                DistanceMeasured(new object(), e);
            }
        }

        private void OnDistanceMeasuring(DistanceMeasuringEventArgs e)
        {
            if (DistanceMeasuring != null)
            {
                DistanceMeasuring(new object(), e);
            }
        }

        private void RowsOrColomnsNumberChanged()
        {
            // Reallocating replaces every cell, so any text written before is lost.
            characters = new LCDCharacter[numberOfColomns, numberOfRows];
            for (int rowIndex = 0; rowIndex < numberOfRows; rowIndex++)
            {
                for (int colomnIndex = 0; colomnIndex < numberOfColomns; colomnIndex++)
                {
                    characters[colomnIndex, rowIndex] = new LCDCharacter();
                }
            }            
        }

        /// <summary>
        /// All characters of the display will be deleted. 
        /// </summary>        
        public void Clear()
        {
            for (int rowIndex = 0; rowIndex < numberOfRows; rowIndex++)
            {
                for (int colomnIndex = 0; colomnIndex < numberOfColomns; colomnIndex++)
                {
                    characters[colomnIndex, rowIndex].Value = ' ';
                }
            }            
        }

        /// <summary>
        /// Writes a text to desired position in the display. 
        /// </summary>
        /// <param name="colomn">Colomn index of the string to be written.</param>
        /// <param name="row">Row index of the string to be written.</param>
        /// <param name="str">The text to be written.</param>        
        public void WriteString(int colomn, int row, string str)
        {
            int maxIndex = 0;
            // A negative column clips the string's start. For column -3 and "HELLO", maxIndex is
            // min(2, 24) = 2, so cells 0 and 1 get "LO". If column+length is 0, nothing is
            // written. The row is not range-checked.
            if (colomn < 0 && colomn + str.Length >= 0)
            {
                maxIndex = Math.Min(colomn + str.Length, numberOfColomns);
                for (int index = 0; index < maxIndex; index++)
                {
                    characters[index, row].Value = str[-colomn + index];
                }
            }
            if (colomn >= 0)
            {
                // Text past the last column is dropped. For column 20 and a 10-character string,
                // min(10, 24-20) = 4 cells are written. A column at or beyond numberOfColomns
                // gives a negative count, so nothing is written.
                maxIndex = Math.Min(str.Length, numberOfColomns - colomn);
                for (int index = 0; index < maxIndex; index++)
                {
                    characters[colomn + index, row].Value = str[index];
                }
            }            
        }

        private void Draw(Graphics g)
        {
            using (Brush brush = new SolidBrush(backGroundColor))
            {
                // The display rectangle is filled first so the characters draw on top of it.
                g.FillRectangle(brush, left, top, displayWidth, displayHeight);
            }
            for (int rowIndex = 0; rowIndex < numberOfRows; rowIndex++)
            {
                for (int colomnIndex = 0; colomnIndex < numberOfColomns; colomnIndex++)
                {                    
                    // Each cell's position is recomputed on every paint from that character's own
                    // width and height plus the character gap.
                    characters[colomnIndex, rowIndex].Left = left + (characters[colomnIndex, rowIndex].CharacterWidth + distanceBetweenCharacters) * colomnIndex;
                    characters[colomnIndex, rowIndex].Top = top + (characters[colomnIndex, rowIndex].CharacterHeight + distanceBetweenCharacters) * rowIndex;
                    characters[colomnIndex, rowIndex].EmptyPointColor = emptyPointColor;
                    characters[colomnIndex, rowIndex].UsedPointColor = usedPointColor;
                    characters[colomnIndex, rowIndex].PointSize = pointSize;
                    characters[colomnIndex, rowIndex].DistanceBetweenPoints = distanceBetweenPoints;
                    characters[colomnIndex, rowIndex].Draw(g);
                }
            }                    
        }

        private void DistanceMeterControl_Paint(object sender, PaintEventArgs e)
        {
            Draw(e.Graphics);            
        }
    }    
}
