/*
 * Loads the user's Profile, fills in a missing language and a missing ProfileStatistics record on
 * load, and writes each setting change back to storage, either as a whole-profile Put or as a
 * Patch. Each setting can be set from a value passed in, or from a UI selection list built from
 * the config's display dictionaries; GetCommands wraps the prompting methods as commands for the
 * view. A password change first asks for the current password and then stores a salted hash.
 * OnChanged applies the profile's language to StringTable's culture and turns the background image
 * id into the URI exposed by BackgroundImage.
 */
using Nine.Application;
using Nine.Service;
using Nine.Service.Messaging;
using Nine.Storage;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using TalkToSomeone.Resources;

namespace TalkToSomeone.ViewModels
{
  public class ProfileViewModel : Nine.Service.ViewModel<Profile>
  {
    /// <summary>
    /// Appended to every password before hashing, so HashPassword and the check in
    /// PromptForPassword must use the same value; changing it stops every stored hash from
    /// matching.
    /// </summary>
    static readonly string passwordHashSalt = "C6C97039-B40C-4BFD-AE4F-838BC4024249"; // GUID

    private readonly MessagingConfig _config;
    private readonly MessagingContext _context;

    /// <summary>
    /// Built on the first read of BackgroundImages, not in the constructor.
    /// </summary>
    private readonly Lazy<IReadOnlyList<ThemeImageViewModel>> _backgroundImages;

    private string _lastImageId;

    private string _backgroundImage;

    public string BackgroundImage
    {
      get
      {
        return _backgroundImage;
      }
      set
      {
        // Ordinal comparison; setting an equal value raises no PropertyChanged.
        if (String.Equals(_backgroundImage, value, StringComparison.Ordinal))
        {
          return;
        }

        _backgroundImage = value;
        OnPropertyChanged(nameof(BackgroundImage));
      }
    }

    public IReadOnlyList<ThemeImageViewModel> BackgroundImages
    {
      get { return _backgroundImages.Value; }
    }

    public ProfileViewModel(MessagingContext context, MessagingConfig config)
     : this(context.UserId, context, config)
    {

    }

    public ProfileViewModel(string userId, MessagingContext context, MessagingConfig config)
      : base(userId, context.Storage)
    {
      _context = context;
      _config = config;
      _backgroundImages = new Lazy<IReadOnlyList<ThemeImageViewModel>>(() =>
      {
        // Lists ThemeImage records stored under the key for ThemeImageOrientation.Unknown,
        // wrapping each one in a ThemeImageViewModel.
        var list = new StorageCollection<ThemeImage, ThemeImageViewModel>(context.Storage,
            StorageKey.Get(ThemeImageOrientation.Unknown),
            (m) => new ThemeImageViewModel(m, context.Storage, context.Blob))
                .WithAllItems(100);

        // Comparing b to a sorts the newest Time first, and the filter hides images whose
        // BackgroundUri is empty.
        return new FilteredObservableCollection<ThemeImageViewModel>(
            new SortedReadOnlyObservableCollection<ThemeImageViewModel>(
                (a, b) => b.Data.Time.CompareTo(a.Data.Time), list),
                    m => !String.IsNullOrEmpty(m.BackgroundUri));
      });
    }

    /// <summary>
    /// Only UserId and Language are set; every other field keeps the Profile defaults.
    /// </summary>
    protected override Profile OnCreate()
    {
      // Default language:
      return new Profile()
      {
        UserId = Key,
        Language = _config.DefaultLanguage
      };
    }

    public override async Task<Profile> Load()
    {
      var profile = await base.Load();

      // Patch language:
      if (String.IsNullOrEmpty(profile.Language))
      {
        // Only Language is patched, so the other stored fields stay as they are.
        await _context.Storage.Patch(Key, (p) => p.Language = _config.DefaultLanguage);
      }

      // Create statistics if missing:
      var statistics = await _context.Storage.Get<ProfileStatistics>(Key);
      if (statistics == null)
      {
        // A statistics record holding only UserId is created whenever a load finds none.
        await _context.Storage.Put(new ProfileStatistics()
        {
          UserId = Key,
        });
      }

      return profile;
    }

    // Actions:

    public async Task ChangeMode()
    {
      // The index of the current value preselects its entry, and a cancelled selection returns
      // null and leaves the profile unchanged. Unlike the PairingMode overload, picking the
      // current mode still writes and sets PairingModeChoosen.
      var index = await _context.UI.Select("", _config.PairingModeToDisplay.Keys.IndexOf(Data.PairingMode),
        _config.PairingModeToDisplay.Values);
      if (index == null)
      {
        return;
      }

      // The index maps back to a key by position, so Keys and Values must list the entries in the
      // same order.
      var chosen = index.HasValue ? _config.PairingModeToDisplay.Keys.ToArray()[index.Value] : Data.PairingMode;

      Data.PairingMode = chosen;
      Data.PairingModeChoosen = true;

      await _context.Storage.Put(Data);
    }

    public async Task ChangeMode(PairingMode mode)
    {
      if (mode == Data.PairingMode)
      {
        return;
      }

      Data.PairingMode = mode;
      Data.PairingModeChoosen = true;

      await _context.Storage.Put(Data);
    }

    public async Task ChangeAgeGroup()
    {
      var index = await _context.UI.Select("", _config.AgeGroupToDisplay.Keys.IndexOf(Data.AgeGroup),
        _config.AgeGroupToDisplay.Values);
      if (index == null)
      {
        return;
      }

      var choosen = index.HasValue ? _config.AgeGroupToDisplay.Keys.ToArray()[index.Value] : Data.AgeGroup;

      Data.AgeGroup = choosen;

      await _context.Storage.Put(Data);
    }
    
    public async Task ChangeAgeGroup(AgeGroup age)
    {
      if (age == Data.AgeGroup)
      {
        return;
      }

      Data.AgeGroup = age;

      await _context.Storage.Put(Data);
    }

    public async Task ChangeLanguage()
    {
      var index = await _context.UI.Select("", _config.LanguageToDisplay.Keys.IndexOf(Data.Language),
        _config.LanguageToDisplay.Values);

      // Here a null index is not returned early: it keeps the current language, and the equality
      // check below then returns without writing.
      var changed = index.HasValue ? _config.LanguageToDisplay.Keys.ToArray()[index.Value] : Data.Language;

      if (changed == Data.Language)
      {
        return;
      }

      Data.Language = changed;

      await _context.Storage.Put(Data);
    }

    public async Task ChangeLanguage(string language)
    {
      if (language == Data.Language)
      {
        return;
      }

      // A null language is stored as the default. For example, with "en" stored, a call with null
      // passes the check above (null is not "en") and writes the default.
      Data.Language = language ?? _config.DefaultLanguage;

      await _context.Storage.Put(Data);
    }

    public async Task ChangeSex(Gender sex)
    {
      if (sex == Data.Sex)
      {
        return;
      }

      Data.Sex = sex;

      await _context.Storage.Put(Data);
    }

    public async Task ChangePassword()
    {
      if (!await PromptForPassword(false))
      {
        return;
      }

      // An empty entry clears the password and shows a toast; anything else is stored as its hash.
      string password = await _context.UI.Input(StringTable.SetPassword, "", StringTable.Yes, isPassword: true);
      if (String.IsNullOrEmpty(password))
      {
        _context.UI.Toast("", StringTable.PasswordCleared);
        Data.Password = null;
      }
      else
      {
        Data.Password = HashPassword(password);
      }

      await _context.Storage.Put(Data);
    }

    /// <summary>
    /// Returns true at once when no password is set. Otherwise it asks until the hash matches: a
    /// wrong entry shows a toast and asks again, and an empty entry returns false, or asks again
    /// when force is true.
    /// </summary>
    private async Task<bool> PromptForPassword(bool force)
    {
      var hashedPassword = Data.Password;
      if (String.IsNullOrEmpty(hashedPassword))
      {
        return true;
      }

      while (true)
      {
        string password = await _context.UI.Input(StringTable.EnterPassword, "", StringTable.Yes, isPassword: true);
        if (String.IsNullOrEmpty(password))
        {
          if (force)
          {
            continue;
          }

          return false;
        }

        if (hashedPassword == HashPassword(password))
        {
          return true;
        }

        _context.UI.Toast(null, StringTable.PasswordIncorrect);
      }
    }

    private static string HashPassword(string password)
    {
      if (String.IsNullOrEmpty(password))
      {
        // Null or empty input comes back unchanged, so an empty password is never hashed.
        return password;
      }

      // The password followed by the salt is UTF-8 encoded and hashed, and the resulting string is
      // what Data.Password holds and is compared against.
      return Sha1.ComputeHashString(Encoding.UTF8.GetBytes(password + ProfileViewModel.passwordHashSalt));
    }

    public Task ResetBackground()
    {
      // Clears the id on the stored record rather than by editing Data.
      return _context.Storage.Patch(Key, (p) => p.BackgroundImageId = null);
    }

    public async Task ChangeBackground()
    {
      // The picked image is bounded at 1024, and the stream is disposed once the upload below
      // finishes or fails.
      using (var picked = await _context.Media.PickImage(ImageLocation.PhotoLibrary, 1024))
      {
        await ChangeBackground(picked);
      }
    }

    public async Task ChangeBackground(string imageId)
    {
      using (var stream = await _context.Blob.Get(imageId))
      {
        await ChangeBackground(stream);
      }
    }

    public async Task ChangeBackground(Stream stream)
    {
      if (stream == null)
      {
        return;
      }

      // Storing locally first gives the id; when it equals the current id, nothing is written or
      // uploaded.
      string imageId = stream != null ? await _context.LocalBlob.Put(stream) : null;
      if (imageId != Data.BackgroundImageId)
      {
        Data.BackgroundImageId = imageId;
        await _context.Storage.Put(Data);
        // LocalBlob.Put has just read the stream, so it is rewound before the same bytes go to the
        // remote store under the same id. This needs a seekable stream.
        stream.Seek(0, SeekOrigin.Begin);
        await _context.Blob.Put(imageId, stream);
      }
    }

    public async Task ChangeThemeColor(int color)
    {
      if (color == Data.ThemeColor)
      {
        return;
      }

      Data.ThemeColor = color;

      await _context.Storage.Put(Data);
    }

    public IEnumerable<Command> GetCommands()
    {
      yield return new Command(ChangeMode)
      {
        Name = StringTable.ChatMode,
        Icon = "\uE136"
      };
      yield return new Command(ChangeAgeGroup)
      {
        Name = StringTable.Age,
        Icon = "\uE164"
      };
      yield return new Command(ChangeLanguage)
      {
        Name = StringTable.ChangeLanguage,
        Icon = "\uE164"
      };
      yield return new Command(ChangeBackground)
      {
        Name = StringTable.ChangeBackground,
      };
      // The reset command appears only when the config allows it and a background URI is set.
      if (_config.ShowResetBackground && !String.IsNullOrEmpty(BackgroundImage))
      {
        yield return new Command(ResetBackground)
        {
          Name = StringTable.ResetBackground,
        };
      }
    }

    protected override void OnChanged()
    {
      // The culture is set on every change, even when the language is the same.
      StringTable.Culture = new CultureInfo(Data.Language ?? _config.DefaultLanguage);

      // The URI lookup runs inside ExceptionHandler.Try without being awaited, so OnChanged can
      // return before BackgroundImage is updated.
      if (_lastImageId != Data.BackgroundImageId)
      {
        ExceptionHandler.Try(async () =>
        {
          _lastImageId = Data.BackgroundImageId;
          BackgroundImage = await _context.Blob.GetUri(_lastImageId);
        });
      }
    }
  }
}
