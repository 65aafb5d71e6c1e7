/*
 * Edits the display profiles beside a preview of the chosen one, and saves them.
 */
using System;
using System.IO;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Mythos;

public partial class Studio : Window
{
    /// <summary>
    /// Both the constructor's read and Save's write use this one path in the user's roaming
    /// application data folder.
    /// </summary>
    static readonly string Location = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Mythos", "preferences.json");
    Preferences preferences = Preferences.Default();

    public Studio()
    {
        InitializeComponent();
        // Only a corrupt file is caught, showing a message and keeping the defaults set above; any
        // other exception still propagates.
        try { preferences = Preferences.Read(Location); }
        catch (Exception e) when (e is InvalidDataException or JsonException) { MessageBox.Show("Файл настроек повреждён."); }
        // This DispatcherTimer overload starts at once and runs its callback on the window's
        // dispatcher, so ClockView can be set directly each second.
        new DispatcherTimer(TimeSpan.FromSeconds(1), DispatcherPriority.Normal,
            (_, _) => ClockView.Text = $"{DateTime.Now:t}", Dispatcher);
        // When the index changes, this raises Picked, which loads the stored profile into the
        // editors and the preview.
        Pick.SelectedIndex = preferences.Selected;
    }

    void Picked(object sender, SelectionChangedEventArgs e)
    {
        // Selected is stored first because the deconstruction below indexes Profiles by it.
        preferences = preferences with { Selected = Pick.SelectedIndex };
        (NameBox.Text, TitleBox.Text, SubtitleBox.Text, HueBox.Value, BrightnessBox.Value, ScaleBox.Value,
            ClockBox.IsChecked, LogoBox.IsChecked, PictureBox.IsChecked) = preferences.Profiles[preferences.Selected];
        Edited(sender, e);
    }

    void Edited(object sender, RoutedEventArgs e)
    {
        // XAML-wired handlers can fire during InitializeComponent, before every control exists.
        if (!IsInitialized) return;
        // Slider values are truncated to int, and an unset (null) checkbox counts as false.
        var t = preferences.Profiles[preferences.Selected] = new(NameBox.Text, TitleBox.Text, SubtitleBox.Text,
            (int)HueBox.Value, (int)BrightnessBox.Value, (int)ScaleBox.Value,
            ClockBox.IsChecked is true, LogoBox.IsChecked is true, PictureBox.IsChecked is true);
        // Renamed profiles show their new names in the picker, which is assumed to hold three
        // items.
        for (var i = 0; i < 3; i++) ((ComboBoxItem)Pick.Items[i]).Content = preferences.Profiles[i].Name;
        (TitleView.Text, SubtitleView.Text) = (t.Title, t.Subtitle);
        // Hue indexes six brushes, so 5 gives DeepPink and anything outside 0–5 throws.
        TitleView.Foreground = SubtitleView.Foreground =
            new[] { Brushes.Violet, Brushes.DodgerBlue, Brushes.LightSeaGreen, Brushes.LimeGreen, Brushes.Orange, Brushes.DeepPink }[t.Hue];
        // Opacity 0 hides an element but keeps its layout space.
        ClockView.Opacity = t.Clock ? 1 : 0;
        LogoView.Opacity = t.Logo ? 1 : 0;
        PictureView.Opacity = t.Picture ? 1 : 0;
        // A Brightness of 50 gives opacity 0.5.
        Screen.Opacity = t.Brightness / 100.0;
        // LayoutTransform, unlike RenderTransform, lets the surrounding layout take the new size
        // into account; a Scale of 150 gives 1.5.
        Screen.LayoutTransform = new ScaleTransform(t.Scale / 100.0, t.Scale / 100.0);
    }

    void Save(object sender, RoutedEventArgs e)
    {
        // If any profile is blank, nothing is written.
        if (Array.Exists(preferences.Profiles, p => p.Blank)) MessageBox.Show("Пустое имя или заголовок.");
        else preferences.Write(Location);
    }
}
