/*
 * A touch key that paints a title and a value, optionally followed by two unit texts, over a back
 * image, and can cycle through a list of items. AddItem and RotateItem copy an item's texts into
 * the displayed fields through ShowItem. UpdateDato writes into the item store and, for the item
 * on show or index -1, into the displayed fields. MouseDown records the press time; each
 * TimerCurrent assignment compares it with the given time to raise Event3Sec once, which then
 * suppresses the following Click. TeclaFPB reuses PaintBack and Draw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace _TeclaFP
{
    /// <summary>
    /// Data key: title line, value and (ModoDisplay) the value with its unit line, over ImageBack1 or
    /// ImageBack2 (SelectImage). Items added by AddItem are shown one at a time (ItemIndex, RotateItem).
    /// A press held TimerSetMs ms raises Event3Sec, checked when TimerCurrent is set.
    /// </summary>
    public class TeclaFP : UserControl
    {
        public Color Title1Color;
        public Font Title1Font;
        public int Title1OrigenY;
        public Color Dato0Color;
        public Font Dato0Font;
        public int Dato0OrigenY;
        public Color Dato1Color;
        public Font Dato1Font;
        public int Dato1OrigenY;
        public Color Unit0Color;
        public Font Unit0Font;
        public int Unit0OrigenY;
        public Color Unit1Color;
        public Font Unit1Font;
        public int Unit1OrigenY;
        public int MargenInterTexts;
        public bool EnabledTurnText;
        public Image ImageAux;
        public Image ImageBack1;
        public Image ImageBack2;
        public Image[] Imagenes;
        public double TimerSetMs;

        /// <summary>
        /// Raised at most once per press, from the TimerCurrent setter, on whatever thread sets
        /// that property.
        /// </summary>
        public event EventHandler Event3Sec;

        /// <summary>
        /// Each item: title, unit0, unit1, value.
        /// </summary>
        private readonly List<string[]> items = new List<string[]>();
        /// <summary>
        /// Index into items of the item on show. It starts at 0, and only RotateItem changes it.
        /// </summary>
        private int itemIndex;
        private string title1Text = "";
        private string datoText = "";
        private string unit0Text = "";
        private string unit1Text = "";
        private bool modoDisplay;
        private bool selectImage;
        /// <summary>
        /// MouseDown sets pressed and MouseUp clears it. The long-press check only fires while it
        /// is true.
        /// </summary>
        private bool pressed;
        /// <summary>
        /// Cleared only by MouseDown, so it stays true after a long press until OnClick has seen
        /// it.
        /// </summary>
        private bool fired;
        /// <summary>
        /// Environment.TickCount at the last MouseDown.
        /// </summary>
        private int pressTick;

        public TeclaFP()
        {
            DoubleBuffered = true;
        }

        public string Title1Text
        {
            set { title1Text = value; Invalidate(); }
        }

        public string DatoText
        {
            set { datoText = value; Invalidate(); }
        }

        public string Unit0Text
        {
            set { unit0Text = value; Invalidate(); }
        }

        public string Unit1Text
        {
            set { unit1Text = value; Invalidate(); }
        }

        /// <summary>
        /// False: the value alone, large; true: the value with its unit line.
        /// </summary>
        public bool ModoDisplay
        {
            get { return modoDisplay; }
            set { modoDisplay = value; Invalidate(); }
        }

        /// <summary>
        /// True shows ImageBack2, false ImageBack1.
        /// </summary>
        public bool SelectImage
        {
            set { selectImage = value; Invalidate(); }
        }

        public int ItemIndex
        {
            get { return itemIndex; }
        }

        /// <summary>
        /// The current time (Environment.TickCount): raises Event3Sec once when the key has been held TimerSetMs ms.
        /// </summary>
        public int TimerCurrent
        {
            set
            {
                // The difference is taken in int ticks, so it stays right across a TickCount wrap.
                // For example, pressTick 1000, value 4000 and TimerSetMs 3000 give 3000 >= 3000,
                // and the event fires.
                if (pressed && !fired && value - pressTick >= TimerSetMs)
                {
                    // Set before raising, so a handler that assigns TimerCurrent again cannot
                    // raise the event a second time.
                    fired = true;
                    if (Event3Sec != null)
                    {
                        Event3Sec(this, EventArgs.Empty);
                    }
                }
            }
        }

        public void AddItem(string title, string unit0, string unit1)
        {
            // The value slot starts empty. The first item added is shown at once; later ones wait
            // for RotateItem.
            items.Add(new string[] { title, unit0, unit1, "" });
            if (items.Count == 1)
            {
                ShowItem();
            }
        }

        public void RotateItem()
        {
            if (items.Count > 0)
            {
                // Wraps round: with three items the index goes 0, 1, 2, 0.
                itemIndex = (itemIndex + 1) % items.Count;
                ShowItem();
            }
        }

        /// <summary>
        /// Sets the value of item index; -1 is the key's single value.
        /// </summary>
        public void UpdateDato(int index, string dato)
        {
            SetTexto(index, 3, dato);
        }

        public void UpdateDato(int index, string dato, string unit)
        {
            SetTexto(index, 2, unit);
            SetTexto(index, 3, dato);
        }

        public void UpdateDato(int index, string title, string dato, string unit)
        {
            SetTexto(index, 0, title);
            UpdateDato(index, dato, unit);
        }

        private void SetTexto(int index, int campo, string text)
        {
            // Only an index inside items stores the text. A negative index changes only what is
            // displayed.
            if (index >= 0 && index < items.Count)
            {
                items[index][campo] = text;
            }
            // Updates to items not on show are only stored, and they appear when RotateItem
            // reaches them.
            if (index < 0 || index == itemIndex)
            {
                // Callers pass only fields 0, 2 and 3: 2 updates unit1, and anything other than 0
                // or 2 goes to the value.
                switch (campo)
                {
                    case 0: title1Text = text; break;
                    case 2: unit1Text = text; break;
                    default: datoText = text; break;
                }
                Invalidate();
            }
        }

        private void ShowItem()
        {
            // Needs at least one item. AddItem calls this only when the count is 1, and RotateItem
            // only when the count is above 0.
            string[] item = items[itemIndex];
            title1Text = item[0];
            unit0Text = item[1];
            unit1Text = item[2];
            datoText = item[3];
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            pressed = true;
            // Re-arms Event3Sec for this press.
            fired = false;
            pressTick = Environment.TickCount;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            pressed = false;
            base.OnMouseUp(e);
        }

        /// <summary>
        /// A long press is not a click.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (!fired)
            {
                base.OnClick(e);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            PaintBack(g, this, selectImage ? ImageBack2 : ImageBack1, ImageAux);
            // The title is centred horizontally using its measured width.
            Draw(g, title1Text, Title1Font, Title1Color, (Width - g.MeasureString(title1Text, Title1Font).Width) / 2, Title1OrigenY);
            if (!modoDisplay)
            {
                Draw(g, datoText, Dato1Font, Dato1Color, (Width - g.MeasureString(datoText, Dato1Font).Width) / 2, Dato1OrigenY);
            }
            else
            {
                // Value, unit0 and unit1 sit side by side with MargenInterTexts between them,
                // centred as one block. For example, Width 200, widths 60, 20 and 30 and margin 5
                // give x = (200-60-20-30-10)/2 = 40, so unit0 starts at 105 and unit1 at 130.
                float w0 = g.MeasureString(datoText, Dato0Font).Width;
                float w1 = g.MeasureString(unit0Text, Unit0Font).Width;
                float x = (Width - w0 - w1 - g.MeasureString(unit1Text, Unit1Font).Width - 2 * MargenInterTexts) / 2;
                Draw(g, datoText, Dato0Font, Dato0Color, x, Dato0OrigenY);
                Draw(g, unit0Text, Unit0Font, Unit0Color, x + w0 + MargenInterTexts, Unit0OrigenY);
                Draw(g, unit1Text, Unit1Font, Unit1Color, x + w0 + w1 + 2 * MargenInterTexts, Unit1OrigenY);
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// The key's back image over the whole key and its aux image centred, when they are given.
        /// </summary>
        internal static void PaintBack(Graphics g, Control key, Image back, Image aux)
        {
            if (back != null)
            {
                g.DrawImage(back, key.ClientRectangle);
            }
            if (aux != null)
            {
                // aux keeps its own size and is centred; integer division can move it half a pixel
                // left or up.
                g.DrawImage(aux, (key.Width - aux.Width) / 2, (key.Height - aux.Height) / 2, aux.Width, aux.Height);
            }
        }

        internal static void Draw(Graphics g, string text, Font font, Color color, float x, float y)
        {
            // A brush is made and disposed for each string drawn.
            using (SolidBrush brush = new SolidBrush(color))
            {
                g.DrawString(text, font, brush, x, y);
            }
        }
    }
}
