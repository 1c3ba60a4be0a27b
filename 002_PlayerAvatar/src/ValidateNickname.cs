/*
 * Checks a nickname and returns a localized error message, or an empty string when every check
 * passes. Start builds the allowed character ranges and finds the language controller, so Validate
 * must not run before Start. Validate runs its checks in a fixed order and returns the first
 * non-empty message: empty input, invalid characters, leading space, double space, more than 25
 * characters, then fewer than 4 non-space characters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ValidateNickname : MonoBehaviour
{
  //Members
  private LanguageController languageController;
  private PickAvatarAndNicknameSceneController sceneController;
  private InputField nicknameInputField;
  /// <summary>
  /// A character is allowed if it falls inside any of these ranges or equals one of
  /// validCharacters.
  /// </summary>
  private List<UnicodeCharactersRange> charactersRanges;
  /// <summary>
  /// These are allowed in addition to the ranges; because space is one of them, leading and doubled
  /// spaces need their own checks.
  /// </summary>
  private char[] validCharacters = { ' ', '_', '-', '!', '.' };
  private int maximumLength = 25;

  // Use this for initialization
  void Start()
  {
    sceneController = GetComponent<PickAvatarAndNicknameSceneController>();
    // Every failing check builds its message text from this controller by key.
    this.languageController = FindObjectOfType<LanguageController>();
    FillUpCharactersRange();
  }
  void FillUpCharactersRange()
  {
    this.charactersRanges = new List<UnicodeCharactersRange>();
    //Numbers 0-9 [48,57]
    charactersRanges.Add(new UnicodeCharactersRange(48, 57));
    //Capital Latin characters [65,90]
    charactersRanges.Add(new UnicodeCharactersRange(65, 90));
    //Lower case Latin characters [97,122]
    charactersRanges.Add(new UnicodeCharactersRange(97, 122));
    //Latin letters A-Ž [256,383]
    charactersRanges.Add(new UnicodeCharactersRange(256, 383));
    //Ó 211
    charactersRanges.Add(new UnicodeCharactersRange(211, 211));
    //ó 243
    charactersRanges.Add(new UnicodeCharactersRange(243, 243));
    //Cyrillic characters [1024,1119]
    charactersRanges.Add(new UnicodeCharactersRange(1024, 1119));
    //CJK Symbols and Punctuation [12288,12351]
    charactersRanges.Add(new UnicodeCharactersRange(12288, 12351));
    //Hiragana [12352,12447]
    charactersRanges.Add(new UnicodeCharactersRange(12352, 12447));
    //Katakana [12448,12543]
    charactersRanges.Add(new UnicodeCharactersRange(12448, 12543));
    //Halfwidth and fullwidth forms [65280,65519]
    charactersRanges.Add(new UnicodeCharactersRange(65280, 65519));
    //Japanese kanji [19968,40879]
    charactersRanges.Add(new UnicodeCharactersRange(19968, 40879));
    //Latin-I 128-255
    charactersRanges.Add(new UnicodeCharactersRange(128, 255));
  }
  /// <summary>
  /// Empty input stops at the first check, which keeps CheckForSpaceOnBeginning from reading index
  /// 0 of an empty array. Example: "ab  c" passes the character and leading-space checks, then
  /// fails on the double space before any length check runs.
  /// </summary>
  public string Validate(string inputText)
  {
    string validationMessage;
    validationMessage = this.CheckForEmptyInput(inputText);
    if (validationMessage != "")
    { return validationMessage; }

    validationMessage = this.CheckForValidCharacters(inputText);
    if (validationMessage != "")
    { return validationMessage; }

    validationMessage = this.CheckForSpaceOnBeginning(inputText);
    if (validationMessage != "")
    { return validationMessage; }

    validationMessage = this.CheckForDoubleSpace(inputText);
    if (validationMessage != "")
    { return validationMessage; }

    validationMessage = this.CheckForMaximumLength(inputText);
    if (validationMessage != "")
    { return validationMessage; }

    validationMessage = this.CheckForMinimumLength(inputText);
    if (validationMessage != "")
    { return validationMessage; }

    return validationMessage;
  }
  //CheckTIfNicknameIsEmpty
  string CheckForEmptyInput(string inputText)
  {
    string message = "";
    if (inputText.Length <= 0)
    {
      message = this.languageController.GetStringWithNewLinesAndSpaces("NicknameValidation_Empty");
    }
    return message;
  }
  //CheckForValidCharacters
  string CheckForValidCharacters(string inputText)
  {
    char[] inputTextChars = inputText.ToCharArray();//Gets all chars from input

    List<char> wrongCharacters = new List<char>();
    string wrongCharactersMessage = "";
    //Iterate though all of the chars in the input
    for (int index = 0; index < inputTextChars.GetLength(0); index++)
    {
      bool validChar = false;
      //Validate them in intervals
      for (int rangeIndex = 0; rangeIndex < this.charactersRanges.Count; rangeIndex++)
      {
        if (inputTextChars[index] >= charactersRanges[rangeIndex].startRange && inputTextChars[index] <= charactersRanges[rangeIndex].endRange)
        {
          validChar = true;
          break;
        }
      }

      // This runs even when a range already matched; in both cases validChar ends true.
      foreach (char validCharacter in this.validCharacters)
      {
        if (inputTextChars[index] == validCharacter)
        {
          validChar = true;
        }
      }
      if (validChar)
      {
        validChar = false;
      }
      else
      {
        //Add them if wrong to a list
        wrongCharacters.Add(inputTextChars[index]);
      }
    }

    //Print them out if there are any or any more than 3 of them
    if (wrongCharacters.Count > 0)
    {
      // Generic invalid-character text; it is replaced below by the listing text when there are
      // one to three bad characters.
      wrongCharactersMessage = this.languageController.GetStringWithNewLinesAndSpaces("NicknameValidation_InvalidCharacters");
    }
    if (wrongCharacters.Count <= 3 && wrongCharacters.Count > 0)
    {
      string wrongCharactersListing = "";
      // Builds " x, y, z": each entry gets a leading space and every entry but the last a trailing
      // comma, so two bad characters give " x, y".
      for (int wrongCharacterIndex = 0; wrongCharacterIndex < wrongCharacters.Count; wrongCharacterIndex++)
      {
        if (wrongCharacterIndex < wrongCharacters.Count - 1)
        {
          wrongCharactersListing += " " + wrongCharacters[wrongCharacterIndex] + ",";
        }
        else
        {
          wrongCharactersListing += " " + wrongCharacters[wrongCharacterIndex];
        }

      }
      wrongCharactersMessage = this.languageController.GetStringWithNewLinesAndSpaces("NicknameValidation_InvalidCharactersListing") + wrongCharactersListing;
    }
    return wrongCharactersMessage;
  }
  //CheckForSpaceOnBeginning
  string CheckForSpaceOnBeginning(string inputText)
  {
    char[] inputTextChars = inputText.ToCharArray();//Gets all chars from input
    string message = "";
    // Index 0 exists here only because Validate has already rejected empty input; calling this
    // directly with "" would throw.
    if (inputTextChars[0] == ' ')
    {
      message = this.languageController.GetStringWithNewLinesAndSpaces("NicknameValidation_SpaceOnBeginning");
    }
    return message;
  }
  //CheckForDoubleSpace
  string CheckForDoubleSpace(string inputText)
  {
    char[] inputTextChars = inputText.ToCharArray();//Gets all chars from input
    string message = "";
    // Stops at the first space that is followed by another. The bounds test keeps a trailing space
    // from reading past the end, and only a literal space counts.
    for (int index = 0; index < inputTextChars.GetLength(0); index++)
    {
      if (inputTextChars[index] == ' ')
      {
        if
        (
          index + 1 < inputTextChars.GetLength(0) &&
          inputTextChars[index + 1] == ' '
        )
        {
          message = this.languageController.GetStringWithNewLinesAndSpaces("NicknameValidation_DoubleSpace");
          break;
        }
      }
    }
    return message;
  }
  string CheckForMaximumLength(string inputText)
  {
    string message = "";
    //Max length 25
    if (inputText.Length > this.maximumLength)
    {
      message = this.languageController.GetStringWithNewLinesAndSpaces("NicknameValidation_MaxLength_Part_1") + " " + maximumLength.ToString() + " " + this.languageController.GetStringWithNewLinesAndSpaces("NicknameValidation_MaxLength_Part_2");
    }
    return message;
  }
  string CheckForMinimumLength(string inputText)
  {
    char[] inputTextChars = inputText.ToCharArray();
    string message = "";
    int charsCount = 0;
    //Minimum lenght is 4 characters with no spaces, newlines etc.
    //Count the amount
    for (int i = 0; i < inputTextChars.GetLength(0); i++)
    {
      // Only spaces are left out of the count, so "a b c" counts 3 and fails, while "ab cd" counts
      // 4 and passes.
      if (inputTextChars[i] != ' ')
      {
        charsCount += 1;
      }
    }
    if (charsCount < 4)
    {
      message = this.languageController.GetStringWithNewLinesAndSpaces("NicknameValidation_MinLength");
    }
    return message;
  }
}
