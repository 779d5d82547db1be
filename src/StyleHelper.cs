/*
 * Applies a flat, accent-colored WinForms theme to a whole control tree, and can later detach the
 * event handlers it attached. Style walks the tree depth-first from the root and hands each
 * control to a styler chosen by its type. Some stylers subscribe static handlers that keep
 * repainting borders or recoloring buttons. Every color is computed once in the static constructor
 * from the accent and line defaults. StopStyling unhooks the handlers for forms, grids and
 * buttons, but leaves colors, fonts and flat styles as they were set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RpaRobotSimulator
{
    public static class StyleHelper
    {
        /// <summary>
        /// These are the two base colors; the static constructor derives the rest of the palette
        /// from them.
        /// </summary>
        private static readonly Color DEFAULT_ACCENT_COLOR = Color.SteelBlue;
        private static readonly Color DEFAULT_LINE_COLOR = Color.LightGray;
        /// <summary>
        /// Prototype font. Styled fonts are built from it, or from its family with a new size or
        /// style.
        /// </summary>
        private static readonly Font PROTOTYPE_FONT = new Font(new FontFamily("Arial"), 9);
        private static readonly Font PROTOTYPE_TEXTBOX_FONT = new Font(new FontFamily("Arial"), 9);
        /// <summary>
        /// Pen widths in pixels: the form outline, the cell outlines, and the highlight rectangle
        /// together with the grid's outer frame.
        /// </summary>
        private const int FORM_BORDER_WIDTH = 4;
        private const int CONTROL_BORDER_WIDTH = 1;
        private const int GRID_HIGHLIGHT_WIDTH = 2;
        // Label tags
        private const int HEADER1_FONT_SIZE = 11;
        /// <summary>
        /// Control.Tag.ToString() is compared to these tags ignoring case, which lets a label or
        /// panel pick another size or color.
        /// </summary>
        private const string HEADER1_TAG = "Header1";
        private const string GRIDBODY1_TAG = "GridBody1";
        private const string PANEL_SIDES1_TAG = "PanelSides1";
        private const string CELL1_TAG = "Cell1";
        private const string CELL2_TAG = "Cell2";
        private const string CELL3_TAG = "Cell3";
        // Generic Sizes
        private const int BODY_FONT_SIZE = 9;
        private const int TEXTBOX_FONT_SIZE = 9;
        /// <summary>
        /// Percentage by which each accent channel moves toward 255 to make HoverColor.
        /// </summary>
        private const int HOVER_FACTOR = 30;
        /// <summary>
        /// These are the Win32 non-client hit-test message and its client and caption results. They
        /// are public, and nothing in this class reads them.
        /// </summary>
        public const int WM_NCHITTEST = 0x84;
        public const int HTCLIENT = 1;
        public const int HTCAPTION = 2;

        /// <summary>
        /// The private setters mean only the static constructor assigns these, so the palette stays
        /// fixed for the whole process.
        /// </summary>
        public static Color TextColor { get; private set; }
        public static Color AccentColor { get; private set; }
        public static Color HoverColor { get; private set; }
        public static Color LineColor { get; private set; }
        public static Color LightColor { get; private set; }
        public static Color GridHighlightColor { get; private set; }
        public static Color ActiveCellColor { get; private set; }
        public static Color NormalCellColor { get; private set; }
        public static Color InactiveCellColor { get; private set; }

        static StyleHelper()
        {
            TextColor = Color.Black;
            AccentColor = DEFAULT_ACCENT_COLOR;
            LineColor = DEFAULT_LINE_COLOR;
            LightColor = Color.White;
            GridHighlightColor = Color.Firebrick;
            // Panels tagged Cell1, Cell2 and Cell3 use these: full accent, a very light accent
            // tint, and a light tint of the line color.
            ActiveCellColor = AccentColor;
            NormalCellColor = ControlPaint.LightLight(AccentColor);
            InactiveCellColor = ControlPaint.Light(LineColor);

            int HoverR = AccentColor.R;
            int HoverG = AccentColor.G;
            int HoverB = AccentColor.B;

            // Each channel moves 30% of its distance toward 255, using integer math. For SteelBlue
            // (70,130,180): R = 185*30/100 + 70 = 125, G = 125*30/100 + 130 = 167, B = 75*30/100 +
            // 180 = 202.
            HoverR = Math.Min((((255 - HoverR) * HOVER_FACTOR) / 100) + HoverR, 255);
            HoverG = Math.Min((((255 - HoverG) * HOVER_FACTOR) / 100) + HoverG, 255);
            HoverB = Math.Min((((255 - HoverB) * HOVER_FACTOR) / 100) + HoverB, 255);

            // Keeps the accent's alpha, so only the brightness changes.
            HoverColor = Color.FromArgb(AccentColor.A, HoverR, HoverG, HoverB);
        }

        public static void Style(Control rootControl)
        {
            if (rootControl == null) { throw new ArgumentNullException("rootControl"); }

            List<Control> controlList = new List<Control>();
            // The list holds the root first, so a Form passed as the root gets styled as well.
            GetAllControls(rootControl, controlList);

            foreach (Control control in controlList)
            {
                // The first matching type wins because each branch ends with continue. TabPage
                // derives from Panel, so it must be tested before Panel or it would get panel
                // coloring instead. Controls that match no type are left untouched.
                Form form = control as Form;
                if (form != null) { StyleForm(form); continue; }

                DataGridView grid = control as DataGridView;
                if (grid != null) { StyleDataGridView(grid); continue; }

                Button button = control as Button;
                if (button != null) { StyleButton(button); continue; }

                Label label = control as Label;
                if (label != null) { StyleLabel(label); continue; }

                TabControl tab = control as TabControl;
                if (tab != null) { StyleTabControl(tab); continue; }

                TabPage page = control as TabPage;
                if (page != null) { StyleTabPage(page); continue; }

                Panel panel = control as Panel;
                if (panel != null) { StylePanel(panel); continue; }

                // RadioButton and CheckBox derive from ButtonBase rather than Button, so they
                // reach this point. A control matches at most one of the two, so no continue is
                // needed.
                RadioButton radioButton = control as RadioButton;
                if (radioButton != null) { StyleRadioButton(radioButton); }
                CheckBox checkbox = control as CheckBox;
                if (checkbox != null) { StyleCheckbox(checkbox); }
            }
        }

        public static void StopStyling(Control rootControl)
        {
            if (rootControl == null) { throw new ArgumentNullException("rootControl"); }

            List<Control> controlList = new List<Control>();
            GetAllControls(rootControl, controlList);

            // A new delegate to the same static method compares equal to the subscribed one, so
            // removing it works. Removing a handler that was never added does nothing.
            foreach (Control control in controlList)
            {
                Form form = control as Form;
                if (form != null) { StopStylingForm(form); continue; }

                DataGridView grid = control as DataGridView;
                if (grid != null) { StopStylingDataGridView(grid); continue; }

                Button button = control as Button;
                if (button != null) { StopStylingButton(button); continue; }
            }
        }

        /// <summary>
        /// Widens the last visible column to fill leftover width. For example, grid width 500,
        /// visible columns 400 and row headers 41 leave 59, so that column grows by 59. When
        /// nothing is left over or the space is negative, nothing changes.
        /// </summary>
        public static void SizeGridColumnsToFit(DataGridView grid)
        {
            if (grid == null) { throw new ArgumentNullException("grid"); }

            int widthOfAllColumns = grid.Columns.GetColumnsWidth(DataGridViewElementStates.Visible);
            if (grid.RowHeadersVisible) { widthOfAllColumns += grid.RowHeadersWidth; }

            int availWidth = grid.Width - widthOfAllColumns;
            if (availWidth > 0)
            {
                DataGridViewColumn lastColumn = GetLastVisibleColumn(grid);
                if (lastColumn != null)
                {
                    lastColumn.Width = lastColumn.Width + availWidth;
                }
            }
        }

        private static void StyleDataGridView(DataGridView grid)
        {
            if (grid == null) { throw new ArgumentNullException("grid"); }

            // Header back and fore colors only take effect once visual styles are turned off for
            // the headers.
            grid.EnableHeadersVisualStyles = false;
            grid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            grid.CellBorderStyle = DataGridViewCellBorderStyle.None;
            grid.GridColor = System.Windows.Forms.ControlPaint.DarkDark(AccentColor);

            // The underlaying grid left space of the grid (empty space on left and over entire column when no row added)
            // And space between columns, which left light gray color backgroud
            grid.BackColor = LightColor;

            // Font style
            grid.Font = new Font(PROTOTYPE_FONT, FontStyle.Regular);

            grid.BorderStyle = BorderStyle.None;

            // The color between cell
            grid.BackgroundColor = System.Windows.Forms.ControlPaint.LightLight(grid.BackgroundColor);
            // This runs after the earlier GridColor assignment, so this lighter tint is the value
            // that stays.
            grid.GridColor = System.Windows.Forms.ControlPaint.LightLight(System.Windows.Forms.ControlPaint.LightLight(AccentColor));

            // Column header items
            grid.ColumnHeadersDefaultCellStyle.BackColor = AccentColor;
            grid.ColumnHeadersDefaultCellStyle.ForeColor = LightColor;
            grid.ColumnHeadersDefaultCellStyle.Font = new Font(PROTOTYPE_FONT, FontStyle.Bold);

            // Inner cell
            grid.DefaultCellStyle.BackColor = LightColor;
            grid.DefaultCellStyle.Font = new Font(PROTOTYPE_FONT, FontStyle.Regular);
            grid.DefaultCellStyle.ForeColor = TextColor;
            grid.DefaultCellStyle.SelectionBackColor = System.Windows.Forms.ControlPaint.LightLight(System.Windows.Forms.ControlPaint.LightLight(AccentColor));
            grid.DefaultCellStyle.SelectionForeColor = TextColor;

            // This runs after the earlier None setting, so single cell borders are what remain.
            grid.CellBorderStyle = DataGridViewCellBorderStyle.Single;
            // These handlers attach on every call. Styling the same grid twice makes them run
            // twice per paint, and each StopStyling call removes just one subscription.
            grid.CellPainting += new DataGridViewCellPaintingEventHandler(grid_CellPainting);
            grid.Paint += new PaintEventHandler(grid_Paint);

            // Column header items for the specific first locked column
            foreach (DataGridViewColumn c in grid.Columns)
            {
                // Only columns that exist and are frozen when Style runs get the tinted, bold
                // look.
                if (c.Frozen)
                {
                    c.DefaultCellStyle.BackColor = System.Windows.Forms.ControlPaint.LightLight(System.Windows.Forms.ControlPaint.LightLight(AccentColor));
                    c.DefaultCellStyle.Font = new Font(PROTOTYPE_FONT, FontStyle.Bold);
                }
            }

            grid.RowHeadersDefaultCellStyle.BackColor = System.Windows.Forms.ControlPaint.LightLight(System.Windows.Forms.ControlPaint.LightLight(AccentColor));
            grid.RowHeadersDefaultCellStyle.Font = new Font(PROTOTYPE_FONT, FontStyle.Bold);
            grid.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
        }

        private static void StopStylingDataGridView(DataGridView grid)
        {
            if (grid == null) { throw new ArgumentNullException("grid"); }

            grid.CellPainting -= new DataGridViewCellPaintingEventHandler(grid_CellPainting);
            grid.Paint -= new PaintEventHandler(grid_Paint);
        }

        private static void StyleButton(Button button)
        {
            if (button == null) { throw new ArgumentNullException("button"); }

            button.FlatStyle = FlatStyle.Flat;
            SetButtonColors(button);

            // Subscribing here recolors the button whenever it is enabled or disabled later.
            button.EnabledChanged += new EventHandler(button_EnabledChanged);
        }
        private static void StopStylingButton(Button button)
        {
            if (button == null) { throw new ArgumentNullException("button"); }

            button.EnabledChanged -= new EventHandler(button_EnabledChanged);
        }

        private static void button_EnabledChanged(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button == null) { return; }

            SetButtonColors(button);
        }

        private static void SetButtonColors(Button button)
        {
            if (button == null) { throw new ArgumentNullException("button"); }

            if (button.Enabled)
            {
                button.FlatAppearance.BorderColor = AccentColor;
                button.BackColor = AccentColor;
                button.ForeColor = LightColor;
            }
            else
            {
                // When disabled, the border takes the same light tint as the background, so no
                // outline shows.
                button.BackColor = System.Windows.Forms.ControlPaint.LightLight(AccentColor);
                button.FlatAppearance.BorderColor = button.BackColor;
                button.ForeColor = LightColor;
            }
        }

        private static void StyleRadioButton(RadioButton radioButton)
        {
            if (radioButton == null) { throw new ArgumentNullException("radioButton"); }
            radioButton.FlatStyle = FlatStyle.Flat;
            radioButton.FlatAppearance.BorderColor = AccentColor;
            radioButton.BackColor = LightColor;
            radioButton.ForeColor = AccentColor;
        }

        private static void StyleCheckbox(CheckBox checkBox)
        {
            if (checkBox == null) { throw new ArgumentNullException("checkBox"); }
            checkBox.FlatStyle = FlatStyle.Flat;
            checkBox.FlatAppearance.BorderColor = AccentColor;
            checkBox.BackColor = LightColor;
            checkBox.ForeColor = AccentColor;
            checkBox.Font = new Font(PROTOTYPE_FONT.FontFamily, BODY_FONT_SIZE, FontStyle.Bold);
        }

        private static void StyleLabel(Label label)
        {
            if (label == null) { throw new ArgumentNullException("label"); }

            // Labels start bold, in the accent color and at body size, and a matching tag
            // overrides one of these. For example, Tag "header1" gives 11 pt bold accent text, and
            // Tag "GridBody1" gives regular text in TextColor.
            FontStyle fontStyle = FontStyle.Bold;
            label.ForeColor = AccentColor;
            int fontSize = BODY_FONT_SIZE;

            if (label.Tag != null)
            {
                string tag = label.Tag.ToString();
                if (tag.Equals(HEADER1_TAG, StringComparison.OrdinalIgnoreCase)) { fontSize = HEADER1_FONT_SIZE; }
                else if (tag.Equals(GRIDBODY1_TAG, StringComparison.OrdinalIgnoreCase)) { label.ForeColor = TextColor; fontStyle = FontStyle.Regular; }
                else if (tag.Equals(CELL1_TAG, StringComparison.OrdinalIgnoreCase)) { label.ForeColor = LightColor; }
                else if (tag.Equals(CELL2_TAG, StringComparison.OrdinalIgnoreCase)) { label.ForeColor = ControlPaint.Dark(AccentColor); }
                else if (tag.Equals(CELL3_TAG, StringComparison.OrdinalIgnoreCase)) { label.ForeColor = ControlPaint.Dark(LineColor); }
            }

            label.Font = new Font(PROTOTYPE_FONT.FontFamily, fontSize, fontStyle);
        }

        private static void StyleForm(Form form)
        {
            if (form == null) { throw new ArgumentNullException("form"); }

            form.BackColor = LightColor;
            form.ForeColor = AccentColor;
            // The window frame is removed, and form_Paint draws a flat accent outline in its
            // place.
            form.FormBorderStyle = FormBorderStyle.None;
            form.Paint += new System.Windows.Forms.PaintEventHandler(form_Paint);
        }
        private static void StopStylingForm(Form form)
        {
            if (form == null) { throw new ArgumentNullException("form"); }

            form.EnabledChanged -= new EventHandler(button_EnabledChanged);
            form.Paint -= new PaintEventHandler(form_Paint);
        }

        private static void StyleTabPage(TabPage tabPage)
        {
            if (tabPage == null) { throw new ArgumentNullException("tabPage"); }

            tabPage.BackColor = LightColor;
        }
        private static void StyleTabControl(TabControl tabControl)
        {
            if (tabControl == null) { throw new ArgumentNullException("tabControl"); }

            tabControl.BackColor = LightColor;
            tabControl.ForeColor = AccentColor;
        }
        private static void StylePanel(Panel panel)
        {
            if (panel == null) { throw new ArgumentNullException("panel"); }
            // Derived panel types such as FlowLayoutPanel and TableLayoutPanel keep their own
            // colors.
            if (panel.GetType().IsSubclassOf(typeof(Panel))) { return; }

            // A null tag becomes an empty string, which matches no cell tag and so falls through
            // to LightColor.
            string tag = panel.Tag == null ? string.Empty : panel.Tag.ToString();
            if (tag.Equals(CELL1_TAG, StringComparison.OrdinalIgnoreCase)) { panel.BackColor = ActiveCellColor; }
            else if (tag.Equals(CELL2_TAG, StringComparison.OrdinalIgnoreCase)) { panel.BackColor = NormalCellColor; }
            else if (tag.Equals(CELL3_TAG, StringComparison.OrdinalIgnoreCase)) { panel.BackColor = InactiveCellColor; }
            else { panel.BackColor = LightColor; }
        }

        private static void form_Paint(object sender, PaintEventArgs e)
        {
            Form form = sender as Form;
            if (form == null) { return; }

            // The pen is centered on the rectangle edges, which lie on or just past the client
            // bounds, so only part of the 4-pixel stroke shows inside.
            var rect = new Rectangle(0, 0, form.ClientRectangle.Width, form.ClientRectangle.Height);

            using (Pen borderPen = new Pen(AccentColor, FORM_BORDER_WIDTH))
            {
                e.Graphics.DrawRectangle(borderPen, rect);
            }
        }

        private static void grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Marking the event handled stops the default drawing. The cell is then painted in
            // full, so the border below is drawn on top of its content.
            e.Handled = true;
            e.Paint(e.CellBounds, DataGridViewPaintParts.All);

            // Draw a border around the outside of the cell
            using (Pen outerBorderPen = new Pen(LineColor, CONTROL_BORDER_WIDTH))
            {
                // Shifting the bounds up and left by one pixel makes neighboring cells' outlines
                // overlap on their shared edges.
                var outerBounds = e.CellBounds;
                outerBounds.X -= 1;
                outerBounds.Y -= 1;
                e.Graphics.DrawRectangle(outerBorderPen, outerBounds);
            }

            // Special painting of highlight cells of the DataGridView
            DataGridView grid = (DataGridView)sender;
            // The grid tag must be exactly "Highlight1:x,y,width,height", and this check is
            // case-sensitive, unlike the label tags. Any other shape returns without a highlight.
            if (grid.Tag == null) { return; }

            string gridTag = grid.Tag.ToString();

            string[] gridTagPair = gridTag.Split(new char[] { ':' });
            if (gridTagPair.Length != 2) { return; }

            if (gridTagPair[0] != "Highlight1") { return; }

            string[] boundsParts = gridTagPair[1].Split(new char[] { ',' });
            if (boundsParts.Length != 4) { return; }

            int x, y, width, height;

            // If any part fails to parse as an integer, the handler returns quietly without a
            // highlight.
            if (!int.TryParse(boundsParts[0], out x)) { return; }
            if (!int.TryParse(boundsParts[1], out y)) { return; }
            if (!int.TryParse(boundsParts[2], out width)) { return; }
            if (!int.TryParse(boundsParts[3], out height)) { return; }

            // Draw a border around the inside of the cell
            using (Pen highlightBorderPen = new Pen(GridHighlightColor, GRID_HIGHLIGHT_WIDTH))
            {
                // The coordinates are in grid client space. Because this runs in every cell's
                // paint event, the same rectangle is drawn once for each cell painted.
                var highlightBounds = new Rectangle(x, y, width, height);
                // For example, tag "Highlight1:0,20,100,22" becomes (1,21,99,21) after the top and
                // left adjustments.
                highlightBounds.Y += 1;
                highlightBounds.Height -= 1;
                if (highlightBounds.X == 0) { highlightBounds.X += 1; highlightBounds.Width -= 1; }  // Don't draw left wall over parent's border
                e.Graphics.DrawRectangle(highlightBorderPen, highlightBounds);
            }
        }

        private static void grid_Paint(object sender, PaintEventArgs e)
        {
            // Draw the border around the DataGridView on its parent
            DataGridView grid = sender as DataGridView;
            if (grid == null) { return; }

            // A grid with no parent gets no frame.
            if (grid.Parent == null) { return; }

            // Drawing on the parent through CreateGraphics happens outside the parent's own paint,
            // so the parent's next repaint can cover the frame until the grid paints again.
            using (Graphics graphic = grid.Parent.CreateGraphics())
            {
                using (var pen = new Pen(LineColor, GRID_HIGHLIGHT_WIDTH))
                {
                    // The rectangle uses the grid's Location and Size, so it sits in parent
                    // coordinates right on the grid's edge.
                    var bounds = new Rectangle(grid.Location, grid.Size);
                    graphic.DrawRectangle(pen, bounds);
                }
            }
        }

        private static DataGridViewColumn GetLastVisibleColumn(DataGridView grid)
        {
            if (grid == null) { throw new ArgumentNullException("grid"); }

            // Scans by collection index rather than display order and returns the highest-index
            // visible column, or null if none is visible.
            for (int index = grid.ColumnCount - 1; index >= 0; index--)
            {
                if (grid.Columns[index].Visible) { return grid.Columns[index]; }
            }

            return null;
        }

        /// <summary>
        /// Adds nodes in pre-order, each parent before its children, recursing to any depth.
        /// </summary>
        private static void GetAllControls(Control control, List<Control> list)
        {
            list.Add(control);

            foreach (Control child in control.Controls)
            {
                GetAllControls(child, list);
            }
        }

        /// <summary>
        /// Compares only the four ARGB channels, so a named color and an unnamed color with the
        /// same values count as equal, which Color.Equals would not treat as equal.
        /// </summary>
        private static bool IsSameColor(Color color1, Color color2)
        {
            if (color1.A != color2.A) { return false; }
            if (color1.R != color2.R) { return false; }
            if (color1.B != color2.B) { return false; }
            if (color1.G != color2.G) { return false; }

            return true;
        }

    }
}
