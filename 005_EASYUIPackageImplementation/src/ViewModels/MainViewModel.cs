/*
 * View model for a WPF demo window that lets the user set up a message box (text, header, title,
 * icon, buttons) and a selection dialog (title, message, comma-separated options, whether custom
 * input is allowed). Each bindable setter stores its value and raises PropertyChanged only when
 * the value actually changes. Both ShowCustomMessageBoxCommand and ShowSelectionDialogCommand run
 * ShowCustomMessageBox. That method splits OptionsText into trimmed options and hands them to the
 * injected IMessageService. It then writes SelectedOptionResult first and CustomMessageBoxResult
 * second, because the second embeds the first.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using EASY.UI.WpfTools.CustomCommands;
using EASY.UI.WpfTools.Services;

namespace EASY.UI.PackageImplementation.ViewModels
{
  public class MainViewModel : INotifyPropertyChanged
  {
    /// <summary>
    /// Required dependency. The constructor rejects null, so ShowCustomMessageBox calls it without
    /// checking.
    /// </summary>
    private readonly IMessageService _messageService;
    /// <summary>
    /// Not initialised, so it starts at the enum's zero value, MessageBoxButton.OK.
    /// </summary>
    private MessageBoxButton _selectedButton;
    /// <summary>
    /// Starts false. It is passed as the last argument to the message service.
    /// </summary>
    private bool _allowCustomInput;
    private string _messageText = "Message Text";
    private string _headerText = "Header Text";
    private string _messageTitle = "Message Title";
    private MessageBoxImage _selectedIcon = MessageBoxImage.Information;
    private string _string1 = "";
    private string _string2 = "";
    private string _string3 = "";
    private StringComparison _stringComparisonMode = StringComparison.Ordinal;
    private string _comparisonResult = "";
    private string _selectionDialogTitle = "Make Your Selection";
    private string _selectionDialogMessage = "Please select an option from the list:";
    /// <summary>
    /// With this default, ShowCustomMessageBox builds four options, "Option 1" through "Option 4",
    /// and the first one becomes the default selection.
    /// </summary>
    private string _optionsText = "Option 1, Option 2, Option 3, Option 4";
    private string _selectedOptionResult = "";
    private string _customMessageBoxResult = "";

    /// <summary>
    /// The commands are created once here and exposed through get-only properties, so bindings see
    /// the same instances for the view model's lifetime.
    /// </summary>
    public MainViewModel(IMessageService messageService)
    {
      _messageService = messageService ?? throw new ArgumentNullException(nameof(messageService));
      ShowCustomMessageBoxCommand = new RelayCommand(ShowCustomMessageBox);
      // The selection dialog is the one ShowCustomMessageBox shows: it offers OptionsText with the
      // selection dialog's title and message and writes the choice to SelectedOptionResult.
      ShowSelectionDialogCommand = new RelayCommand(ShowCustomMessageBox);
    }

    public string MessageText
    {
      get { return _messageText; }
      set
      {
        // Comparing before assigning means setting an equal value raises no PropertyChanged. Every
        // setter in this class follows the same pattern.
        if (_messageText != value)
        {
          _messageText = value;
          OnPropertyChanged(nameof(MessageText));
        }
      }
    }

    public string HeaderText
    {
      get { return _headerText; }
      set
      {
        if (_headerText != value)
        {
          _headerText = value;
          OnPropertyChanged(nameof(HeaderText));
        }
      }
    }

    public string MessageTitle
    {
      get { return _messageTitle; }
      set
      {
        if (_messageTitle != value)
        {
          _messageTitle = value;
          OnPropertyChanged(nameof(MessageTitle));
        }
      }
    }

    public MessageBoxImage SelectedIcon
    {
      get { return _selectedIcon; }
      set
      {
        if (_selectedIcon != value)
        {
          _selectedIcon = value;
          OnPropertyChanged(nameof(SelectedIcon));
        }
      }
    }

    public MessageBoxButton SelectedButton
    {
      get { return _selectedButton; }
      set
      {
        if (_selectedButton != value)
        {
          _selectedButton = value;
          OnPropertyChanged(nameof(SelectedButton));
        }
      }
    }

    /// <summary>
    /// Each read builds a new array. Callers get a fresh copy rather than a shared list, and
    /// changes to it are not reflected here.
    /// </summary>
    public MessageBoxImage[] AvailableIcons
    {
      get
      {
        return new[]
        {
          MessageBoxImage.None,
          MessageBoxImage.Information,
          MessageBoxImage.Warning,
          MessageBoxImage.Question,
          MessageBoxImage.Error
        };
      }
    }

    public MessageBoxButton[] AvailableButtons
    {
      get
      {
        return new[]
                {
                    MessageBoxButton.OK,
                    MessageBoxButton.OKCancel,
                    MessageBoxButton.YesNo,
                    MessageBoxButton.YesNoCancel
                };
      }
    }

    public ICommand ShowMessageCommand { get; }
    public ICommand AskQuestionCommand { get; }
    public ICommand ShowDetailedMessageCommand { get; }

    /// <summary>
    /// Only ShowCustomMessageBox writes this, through the private setter, so the view can display
    /// it but not edit it.
    /// </summary>
    public string CustomMessageBoxResult
    {
      get { return _customMessageBoxResult; }
      private set
      {
        if (_customMessageBoxResult != value)
        {
          _customMessageBoxResult = value;
          OnPropertyChanged(nameof(CustomMessageBoxResult));
        }
      }
    }

    public string String1
    {
      get { return _string1; }
      set
      {
        if (_string1 != value)
        {
          _string1 = value;
          OnPropertyChanged(nameof(String1));
        }
      }
    }

    public string String2
    {
      get { return _string2; }
      set
      {
        if (_string2 != value)
        {
          _string2 = value;
          OnPropertyChanged(nameof(String2));
        }
      }
    }

    public string String3
    {
      get { return _string3; }
      set
      {
        if (_string3 != value)
        {
          _string3 = value;
          OnPropertyChanged(nameof(String3));
        }
      }
    }

    public StringComparison StringComparisonMode
    {
      get { return _stringComparisonMode; }
      set
      {
        if (_stringComparisonMode != value)
        {
          _stringComparisonMode = value;
          OnPropertyChanged(nameof(StringComparisonMode));
        }
      }
    }

    public string ComparisonResult
    {
      get { return _comparisonResult; }
      private set
      {
        if (_comparisonResult != value)
        {
          _comparisonResult = value;
          OnPropertyChanged(nameof(ComparisonResult));
        }
      }
    }

    public StringComparison[] AvailableComparisonModes
    {
      get
      {
        return new[]
        {
          StringComparison.Ordinal,
          StringComparison.OrdinalIgnoreCase,
          StringComparison.CurrentCulture,
          StringComparison.CurrentCultureIgnoreCase,
          StringComparison.InvariantCulture,
          StringComparison.InvariantCultureIgnoreCase
                };
      }
    }

    public ICommand CompareStringsCommand { get; }

    public string SelectionDialogTitle
    {
      get { return _selectionDialogTitle; }
      set
      {
        if (_selectionDialogTitle != value)
        {
          _selectionDialogTitle = value;
          OnPropertyChanged(nameof(SelectionDialogTitle));
        }
      }
    }

    public string SelectionDialogMessage
    {
      get { return _selectionDialogMessage; }
      set
      {
        if (_selectionDialogMessage != value)
        {
          _selectionDialogMessage = value;
          OnPropertyChanged(nameof(SelectionDialogMessage));
        }
      }
    }

    public string OptionsText
    {
      get { return _optionsText; }
      set
      {
        if (_optionsText != value)
        {
          _optionsText = value;
          OnPropertyChanged(nameof(OptionsText));
        }
      }
    }

    public bool AllowCustomInput
    {
      get { return _allowCustomInput; }
      set
      {
        if (_allowCustomInput != value)
        {
          _allowCustomInput = value;
          OnPropertyChanged(nameof(AllowCustomInput));
        }
      }
    }

    /// <summary>
    /// Holds the text produced by the last dialog run. It stays empty until the first run and, like
    /// CustomMessageBoxResult, can only be set inside this class.
    /// </summary>
    public string SelectedOptionResult
    {
      get { return _selectedOptionResult; }
      private set
      {
        if (_selectedOptionResult != value)
        {
          _selectedOptionResult = value;
          OnPropertyChanged(nameof(SelectedOptionResult));
        }
      }
    }

    public ICommand ShowSelectionDialogCommand { get; }
    public ICommand ShowCustomMessageBoxCommand { get; }

    private void ShowCustomMessageBox(object parameter)
    {
      // RemoveEmptyEntries drops only entries that are empty before trimming. For example, "A,,B"
      // gives ["A","B"], but "A, ,B" gives ["A"," ","B"], and after the trim loop that becomes
      // ["A","","B"].
      string[] options = OptionsText.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
      for (int i = 0; i < options.Length; i++)
      {
        // Removes the space that follows each comma in the default text, so " Option 2" becomes
        // "Option 2" before it reaches the dialog.
        options[i] = options[i].Trim();
      }

      // The out argument receives the picked option. The null check below treats null as cancel.
      string selectedOption;
      // Arguments are the selection message, the selection title, the shared HeaderText, the
      // options, the out result, fixed YesNoCancel buttons, a fixed Question icon, and the first
      // option as default. The default is null when OptionsText yields no options, for example
      // when it is empty or only commas.
      _messageService.ShowCustomMessageBox(
          SelectionDialogMessage,
          SelectionDialogTitle,
          HeaderText,
          options,
          out selectedOption,
          MessageBoxButton.YesNoCancel,
          MessageBoxImage.Question,
          options.Length > 0 ? options[0] : null,
          AllowCustomInput);

      if (selectedOption != null)
      {
        // Example: picking "Option 2" sets "You selected: Option 2".
        SelectedOptionResult = $"You selected: {selectedOption}";
      }
      else
      {
        SelectedOptionResult = "Selection was cancelled";
      }
      
      // Must run after SelectedOptionResult is assigned. Continuing the example gives "Result: You
      // selected: Option 2". Choosing the same option again leaves both texts equal, so no change
      // notification is raised.
      CustomMessageBoxResult = $"Result: {SelectedOptionResult}";
    }
    
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Setters pass the name explicitly with nameof, so the CallerMemberName default applies only
    /// to calls that omit the argument. The null-conditional invoke does nothing while no handler
    /// is attached.
    /// </summary>
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
