/*
 * Builds one labelled editor per named public static field of BackInfo, reading each value by
 * reflection, with rows 30 pixels apart and the form sized to fit. OK parses every editor into a
 * pending table first and writes the fields only when all of them parse. It then saves to the
 * registry and closes with DialogResult.OK. Cancel closes through the form's CancelButton.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BackInfoV10;

/// <summary>
/// Edits a list of BackInfo settings, one row each. OK keeps them and saves them to the registry;
/// a value that can't be read is reported and the form stays open.
/// </summary>
public class SettingsForm : Form
{
    public readonly Dictionary<string, Control> Editores = new Dictionary<string, Control>();
    public Button buttonOK = new Button();
    public Button buttonCancel = new Button();

    public SettingsForm(string title, string[] campos)
    {
        Text = title;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterScreen;
        int y = 10;
        foreach (string campo in campos)
        {
            Label label = new Label();
            label.Text = campo;
            label.SetBounds(10, y + 3, 240, 22);
            // Each name must be a public field of BackInfo, or GetField returns null and GetValue
            // throws. The kind of editor follows the field's current value type.
            Control editor = Editor(typeof(BackInfo).GetField(campo).GetValue(null));
            editor.SetBounds(260, y, 200, 24);
            // Editores is public, so a derived form can put another control under a key.
            // buttonOK_Click reads whichever control is there.
            Editores[campo] = editor;
            Controls.Add(label);
            Controls.Add(editor);
            y += 30;
        }
        buttonOK.Text = "OK";
        buttonOK.SetBounds(120, y + 10, 100, 40);
        buttonOK.Click += buttonOK_Click;
        buttonCancel.Text = "Cancel";
        buttonCancel.SetBounds(250, y + 10, 100, 40);
        buttonCancel.DialogResult = DialogResult.Cancel;
        Controls.Add(buttonOK);
        Controls.Add(buttonCancel);
        CancelButton = buttonCancel;
        // Leaves room for the buttons at y + 10 (40 high) plus a 10-pixel bottom margin.
        ClientSize = new Size(470, y + 60);
    }

    /// <summary>
    /// A check box for a switch, a list for a choice, a text box for the rest.
    /// </summary>
    private static Control Editor(object value)
    {
        if (value is bool)
        {
            CheckBox check = new CheckBox();
            check.Checked = (bool)value;
            return check;
        }
        if (value is Enum)
        {
            ComboBox lista = new ComboBox();
            lista.DropDownStyle = ComboBoxStyle.DropDownList;
            lista.Items.AddRange(Enum.GetNames(value.GetType()));
            lista.SelectedItem = value.ToString();
            return lista;
        }
        TextBox text = new TextBox();
        text.Text = BackInfo.ToText(value);
        return text;
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
        // Parsed values are collected here so that no field changes unless every editor parses.
        Dictionary<FieldInfo, object> valores = new Dictionary<FieldInfo, object>();
        try
        {
            foreach (KeyValuePair<string, Control> par in Editores)
            {
                FieldInfo field = typeof(BackInfo).GetField(par.Key);
                CheckBox check = par.Value as CheckBox;
                // A list holds "value description" items.
                string text = par.Value is ComboBox ? par.Value.Text.Split(' ')[0] : par.Value.Text;
                // A check box yields its bool directly. Any other control's text goes through
                // BackInfo.FromText for the field's type, and an exception from it jumps to the
                // catch.
                valores[field] = check != null ? check.Checked : BackInfo.FromText(field.FieldType, text);
            }
        }
        catch (Exception)
        {
            new CMensajesFP.Mensaje().MostrarOK(BackInfo.Idioma, 25, 7);
            // No field has been written yet, so returning here leaves every setting as it was.
            return;
        }
        foreach (KeyValuePair<FieldInfo, object> valor in valores)
        {
            // Runs only after every editor has parsed, so all fields are set together.
            valor.Key.SetValue(null, valor.Value);
        }
        BackInfo.SaveToRegistry();
        DialogResult = DialogResult.OK;
        Close();
    }
}
