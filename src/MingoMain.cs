/*
 * Runs a music bingo game across two displays. A chosen playlist folder is shuffled and listed,
 * and Loop plays each song as a clip with a fade in, a hold and a fade out, shows a caption, and
 * puts an ad image or the logos up between songs. With the Reducer toggle on, MultiWinnerFilter
 * first plays the shuffled order against a range of cards from the CSV card file and reshuffles
 * until exactly two cards win; a second reshuffle can follow when a winner won in an earlier game.
 * CheckCard marks one card's played cells and flashes the first enabled pattern it completes.
 * Settings, toggle states and the game position live in PlayerPrefs, and OnData and Send exchange
 * "code|payload" messages with a remote. The expected order is Start, then OnChooseSource (which
 * runs the shuffle and filter), then PlayGame (which starts Loop), with Pause, StartCheckCard and
 * OnBingo during play.
 */
using SFB;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TagLib;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using File = System.IO.File;

public class MingoMain : MonoBehaviour
{
  /// <summary>
  /// Root of the drive that holds the system directory, for example "C:\" on Windows. Every folder
  /// and file path the class uses is built on it.
  /// </summary>
  private readonly string rootDrive = Path.GetPathRoot(Environment.SystemDirectory);
  /// <summary>
  /// Cell-index sets for pattern checks. A card has 25 cells. Cells 0 to 23 are numbered row by
  /// row, and 24 fills the middle slot, so the third row reads 10, 11, 24, 12, 13. combo1 to combo5
  /// are the five rows. A set is complete when its Intersect with the marked cells keeps all of its
  /// members.
  /// </summary>
  private readonly string[] combo1 = new string[5]
  {
    "0",
    "1",
    "2",
    "3",
    "4"
  };
  private readonly string[] combo2 = new string[5]
  {
    "5",
    "6",
    "7",
    "8",
    "9"
  };
  private readonly string[] combo3 = new string[5]
  {
    "10",
    "11",
    "24",
    "12",
    "13"
  };
  private readonly string[] combo4 = new string[5]
  {
    "14",
    "15",
    "16",
    "17",
    "18"
  };
  private readonly string[] combo5 = new string[5]
  {
    "19",
    "20",
    "21",
    "22",
    "23"
  };
  /// <summary>
  /// combo6 to combo10 are the five columns; this one is the left column. The Line toggle checks
  /// combo1 to combo10 and needs all 5 cells of any one of them.
  /// </summary>
  private readonly string[] combo6 = new string[5]
  {
    "0",
    "5",
    "10",
    "14",
    "19"
  };
  private readonly string[] combo7 = new string[5]
  {
    "1",
    "6",
    "11",
    "15",
    "20"
  };
  private readonly string[] combo8 = new string[5]
  {
    "2",
    "7",
    "24",
    "16",
    "21"
  };
  private readonly string[] combo9 = new string[5]
  {
    "3",
    "8",
    "12",
    "17",
    "22"
  };
  private readonly string[] combo10 = new string[5]
  {
    "4",
    "9",
    "13",
    "18",
    "23"
  };
  /// <summary>
  /// combo11 and combo12 are the two diagonals. Both cross the centre cell 24, which every card has
  /// marked, so each diagonal needs only four played songs. The Diagonal toggle checks them.
  /// </summary>
  private readonly string[] combo11 = new string[5]
  {
    "0",
    "6",
    "24",
    "17",
    "23"
  };
  private readonly string[] combo12 = new string[5]
  {
    "19",
    "15",
    "24",
    "8",
    "4"
  };
  /// <summary>
  /// The four corner cells. Both checkers test this set before every other pattern, so a card that
  /// has its corners and also another pattern is reported as a four-corner win.
  /// </summary>
  private readonly string[] combo13 = new string[4]
  {
    "0",
    "4",
    "19",
    "23"
  };
  /// <summary>
  /// combo14 to combo29 are the sixteen 2×2 blocks; combo14 is the top-left one (0, 1, 5, 6). The
  /// Stamp toggle needs all 4 cells of any block.
  /// </summary>
  private readonly string[] combo14 = new string[4]
  {
    "0",
    "1",
    "5",
    "6"
  };
  private readonly string[] combo15 = new string[4]
  {
    "1",
    "6",
    "2",
    "7"
  };
  private readonly string[] combo16 = new string[4]
  {
    "2",
    "7",
    "3",
    "8"
  };
  private readonly string[] combo17 = new string[4]
  {
    "3",
    "8",
    "4",
    "9"
  };
  private readonly string[] combo18 = new string[4]
  {
    "5",
    "10",
    "6",
    "11"
  };
  private readonly string[] combo19 = new string[4]
  {
    "6",
    "11",
    "7",
    "24"
  };
  private readonly string[] combo20 = new string[4]
  {
    "7",
    "24",
    "8",
    "12"
  };
  private readonly string[] combo21 = new string[4]
  {
    "8",
    "12",
    "9",
    "13"
  };
  private readonly string[] combo22 = new string[4]
  {
    "10",
    "14",
    "11",
    "15"
  };
  private readonly string[] combo23 = new string[4]
  {
    "11",
    "15",
    "24",
    "16"
  };
  private readonly string[] combo24 = new string[4]
  {
    "24",
    "16",
    "12",
    "17"
  };
  private readonly string[] combo25 = new string[4]
  {
    "12",
    "17",
    "13",
    "18"
  };
  private readonly string[] combo26 = new string[4]
  {
    "14",
    "19",
    "15",
    "20"
  };
  private readonly string[] combo27 = new string[4]
  {
    "15",
    "20",
    "16",
    "21"
  };
  private readonly string[] combo28 = new string[4]
  {
    "16",
    "21",
    "17",
    "22"
  };
  private readonly string[] combo29 = new string[4]
  {
    "17",
    "22",
    "18",
    "23"
  };
  /// <summary>
  /// combo39 to combo42 each join a full outer column and a full outer row at a shared corner,
  /// giving 9 distinct cells; this one is the left column plus the bottom row. The CrazyL toggle
  /// checks them.
  /// </summary>
  private readonly string[] combo39 = new string[9]
  {
    "0",
    "5",
    "10",
    "14",
    "19",
    "20",
    "21",
    "22",
    "23"
  };
  private readonly string[] combo40 = new string[9]
  {
    "4",
    "9",
    "13",
    "18",
    "23",
    "22",
    "21",
    "20",
    "19"
  };
  private readonly string[] combo41 = new string[9]
  {
    "4",
    "3",
    "2",
    "1",
    "0",
    "5",
    "10",
    "14",
    "19"
  };
  private readonly string[] combo42 = new string[9]
  {
    "0",
    "1",
    "2",
    "3",
    "4",
    "9",
    "13",
    "18",
    "23"
  };
  /// <summary>
  /// combo43 to combo46 each pair an outer row or column with the middle line across it, giving 9
  /// cells; this one is the top row plus the middle column 7, 24, 16, 21. The CrazyT toggle checks
  /// them.
  /// </summary>
  private readonly string[] combo43 = new string[9]
  {
    "0",
    "1",
    "2",
    "3",
    "4",
    "7",
    "24",
    "16",
    "21"
  };
  private readonly string[] combo44 = new string[9]
  {
    "2",
    "7",
    "24",
    "16",
    "21",
    "19",
    "20",
    "22",
    "23"
  };
  private readonly string[] combo45 = new string[9]
  {
    "10",
    "11",
    "24",
    "12",
    "13",
    "4",
    "9",
    "18",
    "23"
  };
  private readonly string[] combo46 = new string[9]
  {
    "0",
    "5",
    "14",
    "19",
    "13",
    "12",
    "24",
    "11",
    "10"
  };
  /// <summary>
  /// Both diagonals, with the shared centre counted once: 9 cells, checked by the X toggle.
  /// </summary>
  private readonly string[] combo47 = new string[9]
  {
    "0",
    "6",
    "24",
    "17",
    "23",
    "4",
    "8",
    "15",
    "19"
  };
  /// <summary>
  /// Both outer columns plus the middle row: 13 cells, checked by the H toggle.
  /// </summary>
  private readonly string[] combo48 = new string[13]
  {
    "0",
    "4",
    "5",
    "9",
    "10",
    "11",
    "24",
    "12",
    "13",
    "14",
    "18",
    "19",
    "23"
  };
  private readonly string[] combo49 = new string[13]
  {
    "0",
    "1",
    "2",
    "3",
    "4",
    "7",
    "24",
    "16",
    "19",
    "20",
    "21",
    "22",
    "23"
  };
  /// <summary>
  /// combo50 to combo58 are the nine 3×3 blocks, starting at the top left and moving one column,
  /// then one row, at a time. The LargeStamp toggle needs all 9 cells of one block.
  /// </summary>
  private readonly string[] combo50 = new string[9]
  {
    "0",
    "1",
    "2",
    "5",
    "6",
    "7",
    "10",
    "11",
    "24"
  };
  private readonly string[] combo51 = new string[9]
  {
    "1",
    "2",
    "3",
    "6",
    "7",
    "8",
    "11",
    "24",
    "12"
  };
  private readonly string[] combo52 = new string[9]
  {
    "2",
    "3",
    "4",
    "7",
    "8",
    "9",
    "24",
    "12",
    "13"
  };
  private readonly string[] combo53 = new string[9]
  {
    "5",
    "6",
    "7",
    "10",
    "11",
    "24",
    "14",
    "15",
    "16"
  };
  private readonly string[] combo54 = new string[9]
  {
    "6",
    "7",
    "8",
    "11",
    "24",
    "12",
    "15",
    "16",
    "17"
  };
  private readonly string[] combo55 = new string[9]
  {
    "7",
    "8",
    "9",
    "24",
    "12",
    "13",
    "16",
    "17",
    "18"
  };
  private readonly string[] combo56 = new string[9]
  {
    "10",
    "11",
    "24",
    "14",
    "15",
    "16",
    "19",
    "20",
    "21"
  };
  private readonly string[] combo57 = new string[9]
  {
    "11",
    "24",
    "12",
    "15",
    "16",
    "17",
    "20",
    "21",
    "22"
  };
  private readonly string[] combo58 = new string[9]
  {
    "24",
    "12",
    "13",
    "16",
    "17",
    "18",
    "21",
    "22",
    "23"
  };
  /// <summary>
  /// combo59 to combo67 list the same nine 3×3 blocks without their centre cell. For example,
  /// combo59 is combo50 without cell 6. The Box toggle needs all 8 cells.
  /// </summary>
  private readonly string[] combo59 = new string[8]
  {
    "0",
    "1",
    "2",
    "5",
    "7",
    "10",
    "11",
    "24"
  };
  private readonly string[] combo60 = new string[8]
  {
    "1",
    "2",
    "3",
    "6",
    "8",
    "11",
    "24",
    "12"
  };
  private readonly string[] combo61 = new string[8]
  {
    "2",
    "3",
    "4",
    "7",
    "9",
    "24",
    "12",
    "13"
  };
  private readonly string[] combo62 = new string[8]
  {
    "5",
    "6",
    "7",
    "10",
    "24",
    "14",
    "15",
    "16"
  };
  private readonly string[] combo63 = new string[8]
  {
    "6",
    "7",
    "8",
    "11",
    "12",
    "15",
    "16",
    "17"
  };
  private readonly string[] combo64 = new string[8]
  {
    "7",
    "8",
    "9",
    "24",
    "13",
    "16",
    "17",
    "18"
  };
  private readonly string[] combo65 = new string[8]
  {
    "10",
    "11",
    "24",
    "14",
    "16",
    "19",
    "20",
    "21"
  };
  private readonly string[] combo66 = new string[8]
  {
    "11",
    "24",
    "12",
    "15",
    "17",
    "20",
    "21",
    "22"
  };
  private readonly string[] combo67 = new string[8]
  {
    "24",
    "12",
    "13",
    "16",
    "18",
    "21",
    "22",
    "23"
  };
  /// <summary>
  /// combo68 to combo71 are the outlines of the four 4×4 blocks, 12 cells each. The LargeBox toggle
  /// checks them.
  /// </summary>
  private readonly string[] combo68 = new string[12]
  {
    "0",
    "1",
    "2",
    "3",
    "5",
    "8",
    "10",
    "12",
    "14",
    "15",
    "16",
    "17"
  };
  private readonly string[] combo69 = new string[12]
  {
    "1",
    "2",
    "3",
    "4",
    "6",
    "9",
    "11",
    "13",
    "15",
    "16",
    "17",
    "18"
  };
  private readonly string[] combo70 = new string[12]
  {
    "5",
    "6",
    "7",
    "8",
    "10",
    "12",
    "14",
    "17",
    "19",
    "20",
    "21",
    "22"
  };
  private readonly string[] combo71 = new string[12]
  {
    "6",
    "7",
    "8",
    "9",
    "11",
    "13",
    "15",
    "18",
    "20",
    "21",
    "22",
    "23"
  };
  /// <summary>
  /// The card's outer border, 16 cells, checked by the HugeBox toggle.
  /// </summary>
  private readonly string[] combo72 = new string[16]
  {
    "0",
    "1",
    "2",
    "3",
    "4",
    "5",
    "9",
    "10",
    "13",
    "14",
    "18",
    "19",
    "20",
    "21",
    "22",
    "23"
  };
  /// <summary>
  /// Eight cells, one on each side of every edge midpoint, checked by the HugeDiamond toggle.
  /// </summary>
  private readonly string[] combo73 = new string[8]
  {
    "2",
    "6",
    "8",
    "10",
    "13",
    "15",
    "17",
    "21"
  };
  /// <summary>
  /// The middle row and the middle column, 9 cells, checked by the HugePlus toggle.
  /// </summary>
  private readonly string[] combo74 = new string[9]
  {
    "2",
    "7",
    "10",
    "11",
    "24",
    "12",
    "13",
    "16",
    "21"
  };
  /// <summary>
  /// The M toggle needs all 13 of these cells.
  /// </summary>
  private readonly string[] combo75 = new string[13]
  {
    "0",
    "4",
    "5",
    "6",
    "8",
    "9",
    "10",
    "24",
    "13",
    "14",
    "18",
    "19",
    "23"
  };
  /// <summary>
  /// Rows 2 and 4 plus columns 2 and 4, 16 cells, checked by the HashTag toggle.
  /// </summary>
  private readonly string[] combo76 = new string[16]
  {
    "1",
    "3",
    "5",
    "6",
    "7",
    "8",
    "9",
    "11",
    "12",
    "14",
    "15",
    "16",
    "17",
    "18",
    "20",
    "22"
  };
  /// <summary>
  /// The same cells as combo43 (top row plus middle column), used by the T toggle.
  /// </summary>
  private readonly string[] combo77 = new string[9]
  {
    "0",
    "1",
    "2",
    "3",
    "4",
    "7",
    "24",
    "16",
    "21"
  };
  /// <summary>
  /// The Z toggle needs all 13 of these cells.
  /// </summary>
  private readonly string[] combo78 = new string[13]
  {
    "0",
    "1",
    "2",
    "3",
    "4",
    "8",
    "24",
    "15",
    "19",
    "20",
    "21",
    "22",
    "23"
  };
  /// <summary>
  /// The F toggle needs all 12 of these cells.
  /// </summary>
  private readonly string[] combo79 = new string[12]
  {
    "0",
    "1",
    "2",
    "3",
    "4",
    "5",
    "10",
    "11",
    "24",
    "12",
    "14",
    "19"
  };
  /// <summary>
  /// The G toggle needs all 15 of these cells.
  /// </summary>
  private readonly string[] combo80 = new string[15]
  {
    "1",
    "2",
    "3",
    "4",
    "5",
    "10",
    "24",
    "12",
    "13",
    "14",
    "18",
    "20",
    "21",
    "22",
    "23"
  };
  /// <summary>
  /// The Heart toggle needs all 10 of these cells.
  /// </summary>
  private readonly string[] combo81 = new string[10]
  {
    "1",
    "3",
    "5",
    "7",
    "9",
    "10",
    "13",
    "15",
    "17",
    "21"
  };
  /// <summary>
  /// combo82 to combo85 hold 11 cells each; the CrazyArrow toggle accepts any one of the four.
  /// </summary>
  private readonly string[] combo82 = new string[11]
  {
    "0",
    "1",
    "2",
    "3",
    "5",
    "6",
    "10",
    "24",
    "14",
    "17",
    "23"
  };
  private readonly string[] combo83 = new string[11]
  {
    "4",
    "5",
    "8",
    "10",
    "24",
    "14",
    "15",
    "19",
    "20",
    "21",
    "22"
  };
  private readonly string[] combo84 = new string[11]
  {
    "0",
    "6",
    "9",
    "24",
    "13",
    "17",
    "18",
    "20",
    "21",
    "22",
    "23"
  };
  private readonly string[] combo85 = new string[11]
  {
    "1",
    "2",
    "3",
    "4",
    "8",
    "9",
    "24",
    "13",
    "15",
    "18",
    "19"
  };
  /// <summary>
  /// combo86 to combo89 are the four full 4×4 blocks, 16 cells each, checked by the HugeStamp
  /// toggle.
  /// </summary>
  private readonly string[] combo86 = new string[16]
  {
    "0",
    "1",
    "2",
    "3",
    "5",
    "6",
    "7",
    "8",
    "10",
    "11",
    "24",
    "12",
    "14",
    "15",
    "16",
    "17"
  };
  private readonly string[] combo87 = new string[16]
  {
    "1",
    "2",
    "3",
    "4",
    "6",
    "7",
    "8",
    "9",
    "11",
    "24",
    "12",
    "13",
    "15",
    "16",
    "17",
    "18"
  };
  private readonly string[] combo88 = new string[16]
  {
    "5",
    "6",
    "7",
    "8",
    "10",
    "11",
    "24",
    "12",
    "14",
    "15",
    "16",
    "17",
    "19",
    "20",
    "21",
    "22"
  };
  private readonly string[] combo89 = new string[16]
  {
    "6",
    "7",
    "8",
    "9",
    "11",
    "24",
    "12",
    "13",
    "15",
    "16",
    "17",
    "18",
    "20",
    "21",
    "22",
    "23"
  };
  /// <summary>
  /// The N toggle needs all 13 of these cells.
  /// </summary>
  private readonly string[] combo90 = new string[13]
  {
    "0",
    "4",
    "5",
    "6",
    "9",
    "10",
    "24",
    "13",
    "14",
    "17",
    "18",
    "19",
    "23"
  };
  /// <summary>
  /// The S toggle needs all 13 of these cells.
  /// </summary>
  private readonly string[] combo91 = new string[13]
  {
    "1",
    "2",
    "3",
    "4",
    "5",
    "11",
    "24",
    "12",
    "18",
    "19",
    "20",
    "21",
    "22"
  };
  /// <summary>
  /// combo92 and combo93 hold 14 cells each, and the R toggle accepts either one.
  /// </summary>
  private readonly string[] combo92 = new string[14]
  {
    "0",
    "1",
    "2",
    "3",
    "5",
    "8",
    "10",
    "11",
    "24",
    "12",
    "14",
    "16",
    "19",
    "22"
  };
  private readonly string[] combo93 = new string[14]
  {
    "1",
    "2",
    "3",
    "4",
    "6",
    "9",
    "11",
    "24",
    "12",
    "13",
    "15",
    "17",
    "20",
    "23"
  };
  /// <summary>
  /// The W toggle needs all 13 of these cells.
  /// </summary>
  private readonly string[] combo94 = new string[13]
  {
    "0",
    "4",
    "5",
    "9",
    "10",
    "24",
    "13",
    "14",
    "15",
    "17",
    "18",
    "19",
    "23"
  };
  /// <summary>
  /// Every cell on the card. This is the only set checked when CoverallToggle is on.
  /// </summary>
  private readonly string[] combo95 = new string[25]
  {
    "0",
    "1",
    "2",
    "3",
    "4",
    "5",
    "6",
    "7",
    "8",
    "9",
    "10",
    "11",
    "24",
    "12",
    "13",
    "14",
    "15",
    "16",
    "17",
    "18",
    "19",
    "20",
    "21",
    "22",
    "23"
  };
  /// <summary>
  /// Card numbers read from the saved "PreviousWinner" string. When LastWinnerNerfTgl is on,
  /// MultiWinnerFilter rolls to reject a shuffle whose winning pair includes one of them.
  /// </summary>
  private List<int> PreviousWinner = new List<int>();
  /// <summary>
  /// Cards confirmed with a green flash in the current game. Loop clears this list when it starts,
  /// and Bingo copies it into PreviousWinner, so that list only ever holds the last game's winners.
  /// </summary>
  private List<int> NewPreviousWinner = new List<int>();
  /// <summary>
  /// Grows across games: every green flash adds the checked card. It is saved as a "/"-joined
  /// string and rolled against with AllPercentReduction.
  /// </summary>
  private List<int> AllWinners = new List<int>();
  /// <summary>
  /// Full paths of the playlist files whose track tag is nonzero, in directory order.
  /// AdPaths2Filter rebuilds it and copies it into adPaths2b.
  /// </summary>
  private List<string> AdPaths2Filtered = new List<string>();
  /// <summary>
  /// Track numbers of the songs Loop has started, in play order. CheckCard marks card cells from
  /// it, and SaveStatePosition saves it as a "/"-joined string.
  /// </summary>
  private List<uint> played = new List<uint>();
  /// <summary>
  /// Indices, as strings, of the marked cells on the card being tested. CheckWinnerCount and
  /// CheckCard share this field and each replaces it on entry.
  /// </summary>
  private List<string> playedBoxes = new List<string>();
  /// <summary>
  /// The 24 song numbers of the card CheckCard found, in cell order.
  /// </summary>
  private List<string> CardToCheck = new List<string>();
  /// <summary>
  /// Opened on the card CSV in Start and left open. Start reads it once into AllCardsInDatabase,
  /// and CheckCard rewinds it to the beginning for every manual check.
  /// </summary>
  private StreamReader strReader;
  /// <summary>
  /// One cached 0.1-second wait, reused by the countdown between songs. It runs on scaled time, so
  /// the countdown stops while Time.timeScale is 0.
  /// </summary>
  private readonly WaitForSeconds WFS10 = new WaitForSeconds(0.1f);
  public MessageTest message;
  public TMP_Text errorText;
  /// <summary>
  /// Handle of the pending error-clear coroutine, kept so a new Error can cancel the old timer.
  /// </summary>
  private Coroutine _ClearError;
  /// <summary>
  /// Handle of the running flash, kept so StartCheckCard can stop it before colouring a new card.
  /// </summary>
  private Coroutine _FlashBingo;
  public AudioSource clipPlayer;
  public AudioSource BingoSound;
  public Toggle CoverallToggle;
  public Toggle RandAds;
  public Toggle JustTitle;
  public Toggle ArtistAndTitle;
  public Toggle FullTitle;
  public Toggle SongNumbers;
  public Toggle OutlineColorToggle;
  public Toggle DelayToggle;
  public TMP_InputField RevealDelayInput;
  /// <summary>
  /// Seconds the main caption stays hidden after a song starts when DelayToggle is on. SubmitInput
  /// and CheckDelay cap it at clipLength.
  /// </summary>
  private float revealDelayLength;
  public Toggle Line;
  public Toggle Diagonal;
  public Toggle FourCorner;
  public Toggle Stamp;
  public Toggle LargeStamp;
  public Toggle Box;
  public Toggle LargeBox;
  public Toggle HugeBox;
  public Toggle HugeDiamond;
  public Toggle SmallPlus;
  public Toggle HugePlus;
  public Toggle HashTag;
  public Toggle HugeStamp;
  public Toggle CrazyL;
  public Toggle M;
  public Toggle T;
  public Toggle CrazyT;
  public Toggle X;
  public Toggle H;
  public Toggle I;
  public Toggle Z;
  public Toggle F;
  public Toggle G;
  public Toggle N;
  public Toggle S;
  public Toggle R;
  public Toggle W;
  public Toggle Heart;
  public Toggle CrazyArrow;
  public Toggle CleanCheck;
  public Toggle Reducer;
  public Toggle PreviousWinNerfTgl;
  public Toggle AllWinNerfTgl;
  public TMP_InputField PreviousPercentReductionText;
  public TMP_InputField AllPercentReductionText;
  /// <summary>
  /// Follows LastWinnerNerfTgl through ToggleListener6. It gates the previous-winner roll in
  /// MultiWinnerFilter and the list copy in Bingo.
  /// </summary>
  private bool SavePreviousWinner;
  /// <summary>
  /// Follows AllWinnerNerfTgl through ToggleListener6 and gates the all-winners roll.
  /// </summary>
  private bool SaveAllWinners;
  /// <summary>
  /// Chance, in percent, of rejecting a shuffle whose pair includes a previous winner. It is
  /// compared with a roll from 0 to 99, so 0 never rejects and 100 or more always does.
  /// </summary>
  private int PreviousPercentReduction;
  private int AllPercentReduction;
  public GameObject AllWinnerWarningScreen;
  public GameObject CardRangeArea;
  public GameObject JustTitleColorOptions;
  public GameObject FullColorOptions;
  public GameObject ArtistTitleColorOptions;
  public Image JustTitleColorExample;
  public Image ArtistTextColorExample;
  public Image TitleTextColorExample;
  public Image FullColorExample;
  public Image TextOutlineColorExample;
  public GameObject StaticImageOptions;
  public GameObject TiledImageOptions;
  public GameObject MovingGradientOptions;
  /// <summary>
  /// The 29 pattern toggles, not counting CoverallToggle. The array is used to require at least one
  /// pattern, to switch them all off when coverall is chosen, and to load their saved state.
  /// </summary>
  private Toggle[] BingoPatternToggles;
  /// <summary>
  /// Option toggles whose saved "on"/"off" state GetUserSettings restores. Their order decides
  /// which title and background toggle is applied first.
  /// </summary>
  private Toggle[] NonBingoToggles;
  public ParticleSystem fireworks1;
  public ParticleSystem fireworks2;
  public ParticleSystem fireworks3;
  public ParticleSystem fireworks4;
  public TextMeshProUGUI NowPlayingText;
  public TextMeshProUGUI miniNowPlayingText;
  public GameObject DefaultLogo;
  public GameObject MiniDefaultLogo;
  /// <summary>
  /// The TagLib file opened most recently. Loop leaves it on the current song, and CheckCard
  /// compares cell titles with its title for CleanCheck. MultiWinnerFilter and Loop both overwrite
  /// it.
  /// </summary>
  private TagLib.File dir;
  public GameObject[] BoxesColor;
  public GameObject[] Screen2BoxesColor;
  public GameObject MainMenuButton;
  public GameObject SaveStateButton;
  public GameObject CardCheckerButtons;
  public GameObject miniCardToCheckImage;
  public GameObject Screen2CardToCheckImage;
  public GameObject CardToCheckNumber;
  /// <summary>
  /// Colour the winning cells flash in: green, or red when CleanCheck finds no marked cell showing
  /// the current song. FlashBingo records a winner only when it is green.
  /// </summary>
  private Color FlashColor;
  public Button StartBtn;
  public Button PauseBtn;
  public Button ResumeBtn;
  public Button CheckCardBtn;
  public Button SubmitCardBtn;
  public Button BingoBtn;
  public Button ReloadListBtn;
  /// <summary>
  /// Read by Loop's fade loops, which stop changing the volume while it is true.
  /// </summary>
  public bool IsPaused;
  /// <summary>
  /// Set when Loop starts so that a second PlayGame cannot start another Loop. OnChooseSource and
  /// Bingo clear it.
  /// </summary>
  private bool IsPlaying;
  private bool BingoPlaying;
  /// <summary>
  /// Set by RecoverSave so that the next Loop keeps the restored loopCount instead of starting at
  /// 0. Loop and OnChooseSource clear it.
  /// </summary>
  private bool fromSave;
  public TMP_Dropdown myDropDown;
  public TMP_Dropdown myAdDropDown;
  public TMP_InputField clipLengthInput;
  public TMP_InputField delayInput;
  public TMP_InputField logoIntervalInput;
  public TMP_InputField CardNumberInput;
  /// <summary>
  /// Zero-based index into adPaths of the current song; countText shows loopCount + 1.
  /// </summary>
  private int loopCount;
  /// <summary>
  /// Seconds a clip plays at full volume, between the fade in and the fade out.
  /// </summary>
  private float clipLength;
  /// <summary>
  /// Seconds counted down on screen between songs.
  /// </summary>
  private float delayLength;
  /// <summary>
  /// Logo interval: a song whose index is a multiple of it shows the logos instead of an ad
  /// afterwards.
  /// </summary>
  private float logoLength;
  private int CardNumber;
  public TMP_Text countText;
  public TMP_Text TimeToNextClipText;
  /// <summary>
  /// Folder of the chosen playlist, ending in "/"; every adPaths entry is a file name relative to
  /// it.
  /// </summary>
  private string finalDirectory;
  private string currentDirectory;
  private string imageDirectory;
  private List<string> directories;
  private List<string> adDirectories;
  /// <summary>
  /// File names in play order. StartShuffleAndCheck shuffles this array in place. It is null until
  /// a playlist is chosen, and PlayGame checks for that.
  /// </summary>
  private string[] adPaths;
  /// <summary>
  /// A second listing of the same files, left in directory order because only adPaths is shuffled.
  /// </summary>
  private string[] adPaths2;
  /// <summary>
  /// Full paths of the files with a nonzero track tag, in directory order. CheckCard reads song
  /// number n from entry n - 1.
  /// </summary>
  private string[] adPaths2b;
  /// <summary>
  /// Full paths of the ad images. It is null when no ad folder is chosen or the folder holds no
  /// images.
  /// </summary>
  private string[] imagePaths;
  public GameObject TextLinePrefab;
  public Transform TextLineHolder;
  public GameObject LoadingText;
  public GameObject Screen2Backgrounds;
  public RawImage SolidBGImage;
  public RawImage TiledBGImage;
  public RawImage BGPreviewImage;
  public RawImage TiledBGPreviewImage;
  public RawImage miniAdImage;
  public RawImage screenTwoAdImage;
  public RawImage miniLogoImage;
  public RawImage Screen2LogoImage;
  public GameObject Logos;
  public GameObject MiniLogos;
  public TMP_Text[] Boxes;
  public TMP_Text[] miniBoxes;
  /// <summary>
  /// Texture of the ad on screen. Loop destroys it at the start of the next song, and LoadImg makes
  /// a new one.
  /// </summary>
  private Texture2D tex;
  /// <summary>
  /// Logo texture, loaded once in Awake through LoadLogo.
  /// </summary>
  private Texture2D tex2;
  private byte[] fileData1;
  private Color black;
  /// <summary>
  /// White with zero alpha. Applied to a RawImage, it hides the image while the object stays
  /// active.
  /// </summary>
  private Color blank;
  private Color full;
  public bool remoteOn;
  public bool remoteConnected;
  /// <summary>
  /// Set by OnData before it changes a dropdown, so the handler does not echo the change back to
  /// the remote. The handlers clear it.
  /// </summary>
  private bool fromRemote;
  /// <summary>
  /// Comma-split fields of the current card line: [0] is "Card N", and [1] to [24] are the song
  /// numbers for cells 0 to 23.
  /// </summary>
  private string[] cardSongNumber;
  private string checker_data_String;
  public TMP_InputField CardsFrom1;
  public TMP_InputField CardsTo1;
  public TMP_InputField CardsFrom2;
  public TMP_InputField CardsTo2;
  private int _start1;
  private int _end1;
  private int _start2;
  private int _end2;
  private int Range1Total;
  private int Range2Total;
  /// <summary>
  /// Start plus length, with end exclusive. Cards 1 to 100 give start 1, length 100 and end 101.
  /// </summary>
  private RangeInt CardRange1;
  private RangeInt CardRange2;
  /// <summary>
  /// True only after SubmitInput4 has accepted the first range; StartCheckingCards skips the range
  /// while it is false.
  /// </summary>
  private bool Range1Ready;
  private bool Range2Ready;
  public GameObject Dot1;
  public GameObject Dot2;
  public GameObject ExitConfirm;
  public TMP_Text WinningSongIndicator;
  public TMP_InputField ExcludeCardNumber;
  public Transform ExcludeCardList;
  public GameObject ExcludeLinePrefab;
  /// <summary>
  /// Card numbers that StartCheckingCards skips. The list is sorted and saved as a comma-joined
  /// "ExcludeCardList".
  /// </summary>
  private List<int> CardsToExclude = new List<int>();
  /// <summary>
  /// Set by the first Checker_Print of a filter attempt.
  /// </summary>
  private bool firstWinner;
  /// <summary>
  /// The first winning card of the current attempt. StartCheckingCards skips it so that phase two
  /// only looks for other winners. It is 0 before any win, and since ranges start at 1, 0 skips
  /// nothing.
  /// </summary>
  private int firstWinnerNumber;
  /// <summary>
  /// Winning cards found in the current shuffle attempt, in the order they were found.
  /// </summary>
  private List<int> FinalList = new List<int>();
  /// <summary>
  /// Track numbers, as strings, of the songs the filter has played so far.
  /// </summary>
  private List<string> playedSongNumbers = new List<string>();
  public Toggle SolidImageTog;
  public Toggle LoadDefaultImageTgl;
  public Toggle TiledImageTog;
  public Toggle MovingGradientTog;
  public Slider BGAnimationDensitySlider;
  public Slider BGAnimationXSpeedSlider;
  public Slider BGAnimationYSpeedSlider;
  public GameObject LiveAnimatedGradientArea;
  public SpriteRenderer GradientSpriteRenderer;
  /// <summary>
  /// Material of the gradient renderer. Update writes the unscaled time into it.
  /// </summary>
  private Material rendMaterial;
  /// <summary>
  /// True only in gradient background mode; Update does nothing while it is false.
  /// </summary>
  private bool UpdateUnscaledTime;
  /// <summary>
  /// Path of the static background image, or "error" after a pick that failed.
  /// </summary>
  private string imgLocation;
  private string tiledImgLocation;
  public Slider XScrollSpeed;
  public Slider YScrollSpeed;
  public Texture2D defaultBGTexture;
  public Canvas Screen2Canvas;
  public Camera Cam2;
  /// <summary>
  /// Clips loaded since the last Resources.UnloadUnusedAssets call.
  /// </summary>
  private int clipLoadCount;
  public bool mingoOn;
  /// <summary>
  /// True until the end of Start. UpdateGradientValues and CancelReducerList1/2 check it so that
  /// loading saved values does not write to or delete PlayerPrefs.
  /// </summary>
  private bool Startup = true;
  /// <summary>
  /// True only in static image mode. Loop, Bingo and OnMainMenu recolour SolidBGImage only then.
  /// </summary>
  private bool DefaultBGOption = true;
  /// <summary>
  /// The first 1001 lines of the card CSV. Index k holds line k, and card N is looked up at index N
  /// - 1.
  /// </summary>
  private List<string> AllCardsInDatabase = new List<string>();

  private void Awake()
  {
    // vSyncCount must be 0 for Unity to use targetFrameRate, which caps the game at 30 frames per
    // second.
    QualitySettings.vSyncCount = 0;
    Application.targetFrameRate = 30;
    // Builds the app folder tree under rootDrive, creating each level that does not exist yet.
    string path = this.rootDrive + "SyteTo/";
    string mingoFolder = this.rootDrive + "SyteTo/Mingo";
    string imagesFolder = this.rootDrive + "SyteTo/Mingo/Images";
    string playlistsFolder = this.rootDrive + "SyteTo/Mingo/MingoPlaylists";
    if (!Directory.Exists(path))
      Directory.CreateDirectory(path);
    if (!Directory.Exists(mingoFolder))
      Directory.CreateDirectory(mingoFolder);
    if (!Directory.Exists(imagesFolder))
      Directory.CreateDirectory(imagesFolder);
    if (!Directory.Exists(playlistsFolder))
      Directory.CreateDirectory(playlistsFolder);
    // Game time is frozen from launch: scaled waits and Time.deltaTime stay at 0 until PlayGame,
    // Resume or Bingo sets timeScale back to 1.
    Time.timeScale = 0.0f;
    this.LoadLogo();
    // The playlists and ad-image folders; each subfolder becomes one dropdown entry.
    this.currentDirectory = this.rootDrive + "SyteTo/Mingo/MingoPlaylists/";
    this.imageDirectory = this.rootDrive + "SyteTo/Mingo/Images/";
    this.directories = new List<string>();
    this.adDirectories = new List<string>();
    this.black = new Color32(0, 0, 0, byte.MaxValue);
    // Colours reused for tinting: opaque black, transparent white for hiding, and opaque white for
    // showing.
    this.blank = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
    this.full = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
    this.SolidBGImage.color = this.full;
    this.loopCount = 0;
    this.countText.text = "0";
    // Order does not change any result here: every use of this array either tests whether any
    // toggle is on or treats each toggle alike.
    this.BingoPatternToggles = new Toggle[29]
    {
      this.Line,
      this.Diagonal,
      this.FourCorner,
      this.Stamp,
      this.SmallPlus,
      this.LargeStamp,
      this.Box,
      this.LargeBox,
      this.HugeBox,
      this.HugeDiamond,
      this.HugePlus,
      this.HashTag,
      this.M,
      this.CrazyL,
      this.T,
      this.X,
      this.H,
      this.I,
      this.CrazyT,
      this.Z,
      this.F,
      this.G,
      this.Heart,
      this.CrazyArrow,
      this.HugeStamp,
      this.N,
      this.S,
      this.R,
      this.W
    };
    // Order matters for GetUserSettings: among the title toggles and among the background toggles,
    // the first one found on in this order is applied.
    this.NonBingoToggles = new Toggle[15]
    {
      this.RandAds,
      this.JustTitle,
      this.ArtistAndTitle,
      this.FullTitle,
      this.SongNumbers,
      this.CleanCheck,
      this.Reducer,
      this.OutlineColorToggle,
      this.DelayToggle,
      this.SolidImageTog,
      this.LoadDefaultImageTgl,
      this.TiledImageTog,
      this.MovingGradientTog,
      this.PreviousWinNerfTgl,
      this.AllWinNerfTgl
    };
  }

  private void Start()
  {
    this.mingoOn = true;
    // Opens the card file. The reader stays open because CheckCard rewinds and rereads it later.
    this.strReader = new StreamReader(this.rootDrive + "SyteTo/SystemFiles/Mingo/Cards/CardSaver.csv");
    this.strReader.DiscardBufferedData();
    this.strReader.BaseStream.Seek(0L, SeekOrigin.Begin);
    // Reads exactly 1001 lines. Past the end of the file ReadLine returns null, so a shorter file
    // leaves null entries, which CheckWinnerCount skips.
    for (int index = 0; index < 1001; ++index)
      this.AllCardsInDatabase.Add(this.strReader.ReadLine());
    // Activates the second monitor if there is one; the Screen2 objects render there.
    if (Display.displays.Length > 1)
      Display.displays[1].Activate();
    // Renderer.material gives this renderer its own material instance, so the values Update and
    // UpdateGradientValues write affect only this sprite.
    this.rendMaterial = this.GradientSpriteRenderer.GetComponent<SpriteRenderer>().material;
    this.screenTwoAdImage.gameObject.SetActive(false);
    this.miniAdImage.color = this.blank;
    Application.runInBackground = true;
    this.GetFolderNames();
    this.GetAdFolderNames();
    this.IsPlaying = false;
    this.IsPaused = false;
    this.BingoPlaying = false;
    this.fromSave = false;
    this.remoteOn = false;
    this.remoteConnected = false;
    this.fromRemote = false;
    this.FlashColor = Color.green;
    // Must run before ToggleListener4, which reads the Reducer toggle, and before the warning
    // check below, because both depend on the state restored here.
    this.GetUserSettings();
    this.ToggleListener4();
    // These handlers parse the inputs with float.Parse and clamp the values to at least 1 second.
    this.clipLengthInput.onEndEdit.AddListener(this.SubmitInput);
    this.delayInput.onEndEdit.AddListener(this.SubmitInput2);
    this.logoIntervalInput.onEndEdit.AddListener(this.SubmitInput3);
    // Shows the warning screen when a winner-reduction toggle is on and a saved winner list is not
    // empty.
    if (this.AllWinNerfTgl.isOn && this.AllWinners.Count > 0)
      this.AllWinnerWarningScreen.SetActive(true);
    if (this.PreviousWinNerfTgl.isOn && this.PreviousWinner.Count > 0)
      this.AllWinnerWarningScreen.SetActive(true);
    // From here on, UpdateGradientValues saves slider values and CancelReducerList1/2 can delete
    // saved ranges.
    this.Startup = false;
  }

  private void OnDisable() => this.mingoOn = false;

  private void OnEnable() => this.mingoOn = true;

  /// <summary>
  /// Feeds Time.unscaledTime to the gradient shader. That value keeps advancing while
  /// Time.timeScale is 0, which is the case from Awake until PlayGame and again after Pause.
  /// </summary>
  private void Update()
  {
    if (!this.UpdateUnscaledTime)
      return;
    this.rendMaterial.SetFloat("_UnscaledTime", Time.unscaledTime);
  }

  /// <summary>
  /// Lists playlist subfolders. Path.GetFileName keeps just the last folder name, dots and all.
  /// </summary>
  private void GetFolderNames()
  {
    this.directories = Directory.GetDirectories(this.currentDirectory).Select(Path.GetFileName).ToList();
    if (this.directories != null)
      this.myDropDown.AddOptions(this.directories);
  }

  /// <summary>
  /// Entry i of the ad dropdown stands for adDirectories[i - 1]; entry 0 is a placeholder that
  /// OnChooseAds ignores.
  /// </summary>
  private void GetAdFolderNames()
  {
    this.adDirectories = Directory.GetDirectories(this.imageDirectory).Select(Path.GetFileName).ToList();
    if (this.adDirectories == null)
      return;
    this.myAdDropDown.AddOptions(this.adDirectories);
  }

  /// <summary>
  /// Loads the playlist chosen in the dropdown, resets all game state, and starts the shuffle and
  /// optional winner steering. A choice made after RecoverSave ends the restored game.
  /// </summary>
  public void OnChooseSource()
  {
    // Removes the old song list. Destroy takes effect at the end of the frame, so removing
    // children while iterating them is fine.
    foreach (object item in this.TextLineHolder)
      UnityEngine.Object.Destroy(((Transform) item).gameObject);
    // RecoverSave sets the dropdown without notify, so a change here is the user's: it ends the
    // restored game, whose fromSave would keep Loop at the saved loopCount.
    this.fromSave = false;
    {
      // With Reducer on, the filter needs a card range and a target pattern; without them it could
      // never find winners.
      if (this.Reducer.isOn)
      {
        // Only checks that a start of either range was saved. Whether a range is valid is tracked
        // by Range1Ready and Range2Ready.
        if (!PlayerPrefs.HasKey("mingo_card1From") && !PlayerPrefs.HasKey("mingo_card2From"))
        {
          this.Error("Bingo reduction card ranges invalid.");
          this.myDropDown.value = 0;
          return;
        }
        bool noPatternOn = true;
        foreach (Toggle bingoPatternToggle in this.BingoPatternToggles)
        {
          if (bingoPatternToggle.isOn && noPatternOn)
          {
            noPatternOn = false;
            break;
          }
        }
        // Coverall counts as a pattern even though it is not in BingoPatternToggles.
        if (this.CoverallToggle.isOn)
          noPatternOn = false;
        if (noPatternOn)
        {
          this.Error("Select at least one Winning Pattern");
          this.myDropDown.SetValueWithoutNotify(0);
          return;
        }
      }
      // Entry 0 is the placeholder, so directories[index - 1] below matches the dropdown's
      // entries.
      int index = this.myDropDown.value;
      if (index == 0)
        return;
      // Echoes a local choice to the remote; a choice that came from the remote is not sent back.
      if (this.remoteConnected && !this.fromRemote)
        this.Send("36", index.ToString());
      this.fromRemote = false;
      this.LoadingText.SetActive(true);
      PlayerPrefs.SetInt("mingo_myDropDownValue", index);
      this.TimeToNextClipText.gameObject.SetActive(false);
      this.NowPlayingText.enabled = false;
      this.miniNowPlayingText.enabled = false;
      this.screenTwoAdImage.gameObject.SetActive(false);
      this.miniAdImage.color = this.blank;
      this.Logos.SetActive(true);
      this.MiniLogos.SetActive(true);
      this.BingoBtn.gameObject.SetActive(false);
      // Ends a running Bingo celebration before the new playlist loads.
      if (this.BingoPlaying)
      {
        this.BingoSound.Stop();
        this.fireworks1.Stop();
        this.fireworks2.Stop();
        this.fireworks3.Stop();
        this.fireworks4.Stop();
        this.Logos.SetActive(true);
        this.MiniLogos.SetActive(true);
        this.Screen2Backgrounds.SetActive(true);
        this.BingoPlaying = false;
      }
      if (this.clipPlayer.isPlaying)
        this.clipPlayer.Stop();
      this.errorText.text = "";
      // Stops Loop, a running filter, DelayReveal, a flash and the error timer before any state is
      // reset.
      this.StopAllCoroutines();
      this.IsPlaying = false;
      this.IsPaused = false;
      this.adPaths = (string[]) null;
      this.adPaths2 = (string[]) null;
      this.CardCheckerButtons.SetActive(false);
      this.CardToCheckNumber.SetActive(false);
      this.ResumeBtn.gameObject.SetActive(false);
      this.PauseBtn.gameObject.SetActive(false);
      this.StartBtn.gameObject.SetActive(false);
      this.finalDirectory = this.currentDirectory + this.directories[index - 1] + "/";
      // Picks files whose extension ends in "3", such as ".mp3". The call runs twice so that
      // adPaths can be shuffled while adPaths2 keeps directory order for the song-number lookup.
      this.adPaths = Directory.GetFiles(this.finalDirectory, "*.*3").Select(Path.GetFileName).ToArray();
      this.adPaths2 = Directory.GetFiles(this.finalDirectory, "*.*3").Select(Path.GetFileName).ToArray();
      // The filter finishes asynchronously; the Start button appears only when it accepts a
      // shuffle.
      this.StartShuffleAndCheck();
      this.countText.text = "0";
      this.WinningSongIndicator.text = "0";
    }
  }

  /// <summary>
  /// Moves to the next playlist, wrapping from the last entry to 1 so the placeholder is skipped.
  /// Setting value, rather than calling SetValueWithoutNotify, raises the dropdown's change event.
  /// </summary>
  public void OnNextSource()
  {
    this.ReloadListBtn.gameObject.SetActive(false);
    if (this.myDropDown.value == this.myDropDown.options.Count - 1)
      this.myDropDown.value = 1;
    else
      ++this.myDropDown.value;
  }

  /// <summary>
  /// Loads the image list for the chosen ad folder. Entry 0 is a placeholder.
  /// </summary>
  public void OnChooseAds()
  {
    int index = this.myAdDropDown.value;
    if (index == 0)
      return;
    if (this.remoteConnected && !this.fromRemote)
      this.Send("37", index.ToString());
    this.fromRemote = false;
    PlayerPrefs.SetInt("mingo_myAdDropDownValue", index);
    this.errorText.text = "";
    this.imagePaths = (string[]) null;
    string path = this.imageDirectory + this.adDirectories[index - 1] + "/";
    // Keeps files ending in jpg, jpeg or png, in any letter case, as full paths.
    this.imagePaths = Directory.GetFiles(path, "*.*").Where(file => file.ToLower().EndsWith("jpg") || file.ToLower().EndsWith("jpeg") || file.ToLower().EndsWith("png")).Select(Path.GetFullPath).ToArray();
    // A folder with no matching images leaves imagePaths null, the value PlayGame tests for.
    if (this.imagePaths.Length >= 1)
      return;
    this.imagePaths = (string[]) null;
    this.errorText.text = "No images in chosen folder";
  }

  /// <summary>
  /// Same wrap-around as OnNextSource, applied to the ad dropdown.
  /// </summary>
  public void OnNextAds()
  {
    if (this.myAdDropDown.value == this.myAdDropDown.options.Count - 1)
      this.myAdDropDown.value = 1;
    else
      ++this.myAdDropDown.value;
  }

  /// <summary>
  /// Starts play. It restores game time before the IsPlaying guard, so a second press while playing
  /// still sets timeScale to 1.
  /// </summary>
  public void PlayGame()
  {
    this.ReloadListBtn.gameObject.SetActive(false);
    this.MainMenuButton.SetActive(false);
    Time.timeScale = 1f;
    if (this.IsPlaying)
      return;
    // The remote is told that play is starting.
    if (this.remoteConnected)
      this.Send("42", "1");
    this.miniCardToCheckImage.SetActive(false);
    this.Screen2CardToCheckImage.SetActive(false);
    this.StopAllCoroutines();
    if (this.adPaths == null)
    {
      this.Error("Please select a playlist.");
      this.StartBtn.gameObject.SetActive(true);
      this.ResumeBtn.gameObject.SetActive(false);
      this.PauseBtn.gameObject.SetActive(false);
    }
    else if (this.logoLength > 1f && this.imagePaths == null)
    {
      this.Error("Please select an ad folder.");
      this.StartBtn.gameObject.SetActive(true);
      this.ResumeBtn.gameObject.SetActive(false);
      this.PauseBtn.gameObject.SetActive(false);
    }
    else
    {
      this.IsPlaying = true;
      this.StartBtn.gameObject.SetActive(false);
      this.ResumeBtn.gameObject.SetActive(false);
      this.PauseBtn.gameObject.SetActive(true);
      this.BingoBtn.gameObject.SetActive(false);
      // With RandAds on, the ads are shuffled once per game; otherwise they show in folder order.
      if (this.RandAds.isOn && this.imagePaths != null)
        this.ShuffleArray<string>(this.imagePaths);
      // Saving the order before Loop starts lets RecoverSave rebuild the same game.
      this.SaveState();
      this.StartCoroutine(this.Loop());
    }
  }

  /// <summary>
  /// Reshuffles the current playlist and runs the filter again. The remote is told about it first.
  /// </summary>
  public void ReloadList()
  {
    if (this.remoteConnected)
      this.Send("46", "1");
    this.LoadingText.SetActive(true);
    this.ReloadListBtn.gameObject.SetActive(false);
    this.ResumeBtn.gameObject.SetActive(false);
    this.PauseBtn.gameObject.SetActive(false);
    this.StartBtn.gameObject.SetActive(false);
    this.StartShuffleAndCheck();
  }

  /// <summary>
  /// Entry point of every filter attempt. MultiWinnerFilter calls it again to reject a shuffle, and
  /// each call starts a new coroutine on the reshuffled order.
  /// </summary>
  private void StartShuffleAndCheck()
  {
    foreach (object item in this.TextLineHolder)
      UnityEngine.Object.Destroy(((Transform) item).gameObject);
    this.ShuffleArray<string>(this.adPaths);
    this.StartCoroutine(this.MultiWinnerFilter());
  }

  /// <summary>
  /// Shuffles the array in place with 1 to 10 Fisher–Yates passes; Random.Range(1, 11) excludes 11.
  /// Each pass swaps arr[i] with a random index from 0 to i inclusive. Arrays of length 0 or 1 stay
  /// as they are.
  /// </summary>
  public void ShuffleArray<T>(T[] arr)
  {
    for (int pass = 0, passes = UnityEngine.Random.Range(1, 11); pass < passes; ++pass)
    {
      for (int i = arr.Length - 1; i > 0; --i)
      {
        int j = UnityEngine.Random.Range(0, i + 1);
        T swap = arr[i];
        arr[i] = arr[j];
        arr[j] = swap;
      }
    }
  }

  /// <summary>
  /// Simulates the shuffled playlist against the card ranges. Phase one plays songs until some card
  /// wins. If more than one card wins at once, it reshuffles. Phase two keeps playing until another
  /// card wins. The order is accepted only when exactly two winners exist at that point and no
  /// winner roll rejects it.
  /// </summary>
  private IEnumerator MultiWinnerFilter()
  {
    if (this.Reducer.isOn)
    {
      // Clears the previous attempt's results, since every reshuffle runs this coroutine from the
      // start.
      this.firstWinner = false;
      this.firstWinnerNumber = 0;
      this.FinalList = new List<int>();
      this.playedSongNumbers = new List<string>();
      int songsPlayed = 0;
      int firstWinSong = 0;
      while (songsPlayed < this.adPaths.Length && this.FinalList.Count == 0)
      {
        // Reads the track tag of each song in the shuffled order; that tag number is what card
        // cells are matched against.
        this.dir = TagLib.File.Create(this.finalDirectory + this.adPaths[songsPlayed]);
        this.playedSongNumbers.Add(this.dir.Tag.Track.ToString());
        // Card checks begin once more than three songs have been added. The check itself runs
        // synchronously; yielding its bool result only makes the coroutine resume on the next
        // frame.
        if (this.CoverallToggle.isOn && this.playedSongNumbers.Count > 32)
          yield return this.StartCheckingCards();
        else if (this.playedSongNumbers.Count > 3)
          yield return this.StartCheckingCards();
        ++songsPlayed;
        // firstWinSong records the song count at which the first winner appeared. Example: a win on
        // the 7th song gives 7.
        firstWinSong = songsPlayed;
      }
      // Two or more cards winning on the same song cannot give a first and a second winner, so the
      // order is rejected.
      if (this.FinalList.Count > 1)
      {
        this.StartShuffleAndCheck();
        yield break;
      }
      // Phase two adds one song at a time. StartCheckingCards skips firstWinnerNumber, so the
      // count stays at 1 until a different card wins.
      while (songsPlayed < this.adPaths.Length && this.FinalList.Count == 1)
      {
        this.dir = TagLib.File.Create(this.finalDirectory + this.adPaths[songsPlayed]);
        this.playedSongNumbers.Add(this.dir.Tag.Track.ToString());
        yield return this.StartCheckingCards();
        ++songsPlayed;
      }
      // One winner or none before the playlist ends, or more than two, reshuffles.
      if (this.FinalList.Count != 2)
      {
        this.StartShuffleAndCheck();
        yield break;
      }
      else
      {
        bool previousWinnerRolled = false;
        // A pair that includes a past winner is rejected with a chance of PreviousPercentReduction
        // percent. For example, at 30, rolls 0 to 29 reshuffle and rolls 30 to 99 keep the order.
        if (this.SavePreviousWinner && this.PreviousWinner.Count > 0 && (this.PreviousWinner.Contains(this.FinalList[0]) || this.PreviousWinner.Contains(this.FinalList[1])))
        {
          Debug.Log("Previous winner match...");
          foreach (int previousWinner in this.PreviousWinner)
            Debug.Log("Previous Winner = " + previousWinner.ToString());
          Debug.Log("Current winner 1 = " + this.FinalList[0].ToString());
          Debug.Log("Current winner 2 = " + this.FinalList[1].ToString());
          int roll = UnityEngine.Random.Range(0, 100);
          Debug.Log("Temp = " + roll.ToString() + ", PreviousPercent = " + this.PreviousPercentReduction.ToString());
          if (roll < this.PreviousPercentReduction)
          {
            Debug.Log("Reshuffling...");
            this.StartShuffleAndCheck();
            yield break;
          }
          // Surviving the previous-winner roll skips the all-winners roll below, so a pair faces
          // at most one roll per attempt.
          previousWinnerRolled = true;
        }
        if (this.SaveAllWinners && !previousWinnerRolled && this.AllWinners.Count > 0 && (this.AllWinners.Contains(this.FinalList[0]) || this.AllWinners.Contains(this.FinalList[1])))
        {
          Debug.Log("All winners match...");
          foreach (int allWinner in this.AllWinners)
            Debug.Log("All Winners = " + allWinner.ToString());
          Debug.Log("Current winner 1 = " + this.FinalList[0].ToString());
          Debug.Log("Current winner 2 = " + this.FinalList[1].ToString());
          int roll = UnityEngine.Random.Range(0, 100);
          Debug.Log("Temp = " + roll.ToString() + ", AllPercent = " + this.AllPercentReduction.ToString());
          if (roll < this.AllPercentReduction)
          {
            Debug.Log("Reshuffling...");
            this.StartShuffleAndCheck();
            yield break;
          }
        }
        Debug.Log("FinalList1 = " + this.FinalList[0].ToString() + ", FinalList2 = " + this.FinalList[1].ToString());
        // Exactly two winners that the rolls above kept: show the list and expose Start. The
        // indicator shows the two win positions, for example "7, 12".
        this.AdPaths2Filter();
        // Print lists the accepted order, and Loop later greys each line by its name.
        this.Print();
        this.ReloadListBtn.gameObject.SetActive(true);
        // A new game starts with no played songs for CheckCard.
        this.played = new List<uint>();
        this.SaveStateButton.SetActive(false);
        this.StartBtn.gameObject.SetActive(true);
        this.miniCardToCheckImage.SetActive(false);
        this.Screen2CardToCheckImage.SetActive(false);
        // The second number is the song count at which the second winner appeared.
        this.WinningSongIndicator.text = firstWinSong.ToString() + ", " + songsPlayed.ToString();
        if (this.remoteConnected)
          this.Send("48", firstWinSong.ToString() + ", " + songsPlayed.ToString());
        // Saved so that RecoverSave can show the same indicator.
        PlayerPrefs.SetInt("WinSongCount1", firstWinSong);
        PlayerPrefs.SetInt("WinSongCount2", songsPlayed);
      }
    }
    else
    {
      // Without Reducer, any shuffle is accepted as it is. The saved win counts are set to 0,
      // which RecoverSave treats as "no indicator".
      this.AdPaths2Filter();
      this.Print();
      this.ReloadListBtn.gameObject.SetActive(true);
      this.played = new List<uint>();
      this.SaveStateButton.SetActive(false);
      this.StartBtn.gameObject.SetActive(true);
      this.miniCardToCheckImage.SetActive(false);
      this.Screen2CardToCheckImage.SetActive(false);
      PlayerPrefs.SetInt("WinSongCount1", 0);
      PlayerPrefs.SetInt("WinSongCount2", 0);
    }
  }

  /// <summary>
  /// Rebuilds adPaths2b from adPaths2, keeping only files with a nonzero track tag, so entry n - 1
  /// is the nth tagged file in directory order.
  /// </summary>
  private void AdPaths2Filter()
  {
    this.AdPaths2Filtered = new List<string>();
    foreach (string path in this.adPaths2)
    {
      if (TagLib.File.Create(this.finalDirectory + path).Tag.Track != 0U)
        this.AdPaths2Filtered.Add(this.finalDirectory + path);
    }
    this.adPaths2b = this.AdPaths2Filtered.ToArray<string>();
  }

  /// <summary>
  /// Uses the example swatch's colour as the caption outline, or a clear outline when the toggle is
  /// off.
  /// </summary>
  public void SetTextOutlineColor()
  {
    if (this.OutlineColorToggle.isOn)
      this.NowPlayingText.outlineColor = this.TextOutlineColorExample.color;
    else
      this.NowPlayingText.outlineColor = Color.clear;
  }

  /// <summary>
  /// Plays the whole game, one song per iteration: load the clip, record its track, set the
  /// caption, fade in, hold for clipLength, fade out, show an ad or the logos, then count down
  /// delayLength. It ends when every song has played or a clip fails to load.
  /// </summary>
  private IEnumerator Loop()
  {
    this.errorText.text = "";
    // Winners confirmed during this game collect here; Bingo then copies them into PreviousWinner.
    this.NewPreviousWinner.Clear();
    int imageIndex = 0;
    int imageCount = 0;
    // A restored game resumes at its saved loopCount once; a game after it starts at 0.
    if (!this.fromSave)
      this.loopCount = 0;
    // The restored position is used once; a game started after it begins at 0.
    this.fromSave = false;
    if (this.imagePaths != null)
      imageCount = this.imagePaths.Length;
    this.Logos.SetActive(false);
    this.MiniLogos.SetActive(false);
    // A restored game resumes at the song that was playing when the position was saved, so that
    // song plays again from the start.
    while (this.loopCount < this.adPaths.Length)
    {
      this.clipPlayer.clip = this.LoadClip(this.finalDirectory + this.adPaths[this.loopCount]);
      // A failed load ends the game; LoadClip has already shown the error.
      if (this.clipPlayer.clip == null)
        break;
      // Every 11th successful load frees unused assets, because each clip loaded through a web
      // request is a new AudioClip object.
      if (this.clipLoadCount > 10)
      {
        Resources.UnloadUnusedAssets();
        this.clipLoadCount = 0;
      }
      this.countText.text = (this.loopCount + 1).ToString();
      // Reads the tags of the current file; played receives its track number before the position
      // is saved below.
      this.dir = TagLib.File.Create(this.finalDirectory + this.adPaths[this.loopCount]);
      this.played.Add(this.dir.Tag.Track);
      this.screenTwoAdImage.gameObject.SetActive(false);
      this.miniAdImage.color = this.blank;
      // Frees the previous ad texture, which LoadImg replaced with a new one.
      UnityEngine.Object.Destroy(this.tex);
      this.Logos.SetActive(false);
      this.MiniLogos.SetActive(false);
      if (this.DefaultBGOption)
        this.SolidBGImage.color = this.full;
      // The clip starts silent; the fade-in loop below raises the volume.
      this.clipPlayer.volume = 0.0f;
      float currentVolume = 0.0f;
      this.clipPlayer.Play();
      if (this.ArtistAndTitle.isOn)
      {
        // Only the first performer is shown. A file with no performers shows an empty artist.
        this.NowPlayingText.SetText("<color=#" + ColorUtility.ToHtmlStringRGB(this.ArtistTextColorExample.color) + ">" + this.dir.Tag.FirstPerformer + "</color> - <color=#" + ColorUtility.ToHtmlStringRGB(this.TitleTextColorExample.color) + ">" + this.dir.Tag.Title + "</color>");
        this.miniNowPlayingText.SetText("<color=#" + ColorUtility.ToHtmlStringRGB(this.ArtistTextColorExample.color) + ">" + this.dir.Tag.FirstPerformer + "</color> - <color=#" + ColorUtility.ToHtmlStringRGB(this.TitleTextColorExample.color) + ">" + this.dir.Tag.Title + "</color>");
      }
      else if (this.FullTitle.isOn)
      {
        // Shows the file name without its extension, for example "05 Song" for "05 Song.mp3".
        this.NowPlayingText.SetText("<color=#" + ColorUtility.ToHtmlStringRGB(this.FullColorExample.color) + ">" + Path.GetFileNameWithoutExtension(this.finalDirectory + this.adPaths[this.loopCount]) + "</color>");
        this.miniNowPlayingText.SetText("<color=#" + ColorUtility.ToHtmlStringRGB(this.FullColorExample.color) + ">" + Path.GetFileNameWithoutExtension(this.finalDirectory + this.adPaths[this.loopCount]) + "</color>");
      }
      else
      {
        // The default mode when neither ArtistAndTitle nor FullTitle is on.
        this.NowPlayingText.SetText("<color=#" + ColorUtility.ToHtmlStringRGB(this.JustTitleColorExample.color) + ">" + this.dir.Tag.Title + "</color>");
        this.miniNowPlayingText.SetText("<color=#" + ColorUtility.ToHtmlStringRGB(this.JustTitleColorExample.color) + ">" + this.dir.Tag.Title + "</color>");
      }
      if (this.remoteConnected)
      {
        // Sends the song number, waits for the end of the frame, then sends the caption. The
        // caption is sent before the song-number prefix below is added.
        this.Send("40", (this.loopCount + 1).ToString());
        yield return new WaitForEndOfFrame();
        this.Send("41", this.NowPlayingText.text);
      }
      // Greys the list line of the current song. Print named the lines "1" to "n", so index 4
      // finds line "5".
      this.TextLineHolder.Find((this.loopCount + 1).ToString()).GetComponent<TextMeshProUGUI>().color = new Color32(20, 20, 20, byte.MaxValue);
      // Prefixes the song number, for example "7 - Title" for the seventh song.
      if (this.SongNumbers.isOn)
      {
        this.NowPlayingText.text = this.countText.text + " - " + this.NowPlayingText.text;
        this.miniNowPlayingText.text = this.NowPlayingText.text;
      }
      // With a delay, only the main caption waits for DelayReveal; the mini caption below always
      // shows at once.
      if (this.DelayToggle.isOn && this.revealDelayLength > 0f)
        this.StartCoroutine(this.DelayReveal());
      else
        this.NowPlayingText.enabled = true;
      this.miniNowPlayingText.enabled = true;
      // Saved at the start of each song, so a restored game replays the song that was playing.
      this.SaveStatePosition(this.loopCount);
      // Fades in at 0.75 per second, which takes about 1.33 seconds. While paused the volume stays
      // where it is, and Time.deltaTime is 0 anyway because timeScale is 0.
      while (currentVolume < 1f)
      {
        if (!this.IsPaused)
        {
          currentVolume += 0.75f * Time.deltaTime;
          if (currentVolume >= 1f)
            currentVolume = 1f;
          this.clipPlayer.volume = currentVolume;
        }
        yield return null;
      }
      this.clipPlayer.volume = 1f;
      // A scaled wait, so a pause stretches it.
      yield return new WaitForSeconds(this.clipLength);
      // Fades out at 0.5 per second, which takes about 2 seconds. The total audible time is about
      // clipLength + 3.33 seconds.
      while (currentVolume > 0f)
      {
        if (!this.IsPaused)
        {
          currentVolume -= 0.5f * Time.deltaTime;
          if (currentVolume <= 0f)
            currentVolume = 0.0f;
          this.clipPlayer.volume = currentVolume;
        }
        yield return null;
      }
      if (this.imagePaths != null)
      {
        // Wraps around the ad list, so ads repeat once every image has been shown.
        if (imageIndex >= imageCount)
          imageIndex = 0;
        // A float modulo of the song index. With an interval of 3, indices 0, 3 and 6 show the
        // logos and 1, 2, 4 and 5 show ads. An interval of 0 makes the modulo NaN, so every song
        // shows an ad.
        if (this.loopCount % this.logoLength == 0f)
        {
          this.Logos.SetActive(true);
          this.MiniLogos.SetActive(true);
        }
        else
        {
          this.LoadImg(this.imagePaths[imageIndex]);
          ++imageIndex;
        }
      }
      this.NowPlayingText.enabled = false;
      this.miniNowPlayingText.enabled = false;
      this.clipPlayer.Stop();
      ++this.loopCount;
      // Sends the delay minus 0.2 seconds, formatted with the invariant culture so the decimal
      // separator is always ".".
      if (this.remoteConnected)
        this.Send("44", (this.delayLength - 0.2f).ToString(System.Globalization.CultureInfo.InvariantCulture));
      float tempDelay = this.delayLength;
      this.TimeToNextClipText.gameObject.SetActive(true);
      // Steps down by 0.11 per 0.1-second wait. A 5-second delay takes 46 steps, about 4.6 seconds
      // plus frame rounding, and the display stops on the last value above 0.
      while (tempDelay > 0f)
      {
        this.TimeToNextClipText.text = tempDelay.ToString("0.0");
        tempDelay -= 0.11f;
        yield return this.WFS10;
      }
      this.TimeToNextClipText.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Loads an MP3 as an AudioClip through UnityWebRequest. It returns null after a request or
  /// decode error, and Loop treats null as the end of the game.
  /// </summary>
  private AudioClip LoadClip(string path)
  {
    using (UnityWebRequest audioClip = UnityWebRequestMultimedia.GetAudioClip(path, AudioType.MPEG))
    {
      // The loop below spins until the request completes, so the clip is ready before this method
      // returns, inside the same frame.
      audioClip.SendWebRequest();
      try
      {
        while (!audioClip.isDone)
          ;
        if (audioClip.result == UnityWebRequest.Result.ConnectionError || audioClip.result == UnityWebRequest.Result.ProtocolError)
        {
          this.Error(audioClip.error ?? "");
        }
        else
        {
          // Counts only successful loads; Loop uses the count to free unused assets.
          ++this.clipLoadCount;
          return DownloadHandlerAudioClip.GetContent(audioClip);
        }
      }
      catch (Exception)
      {
        this.Error("Clip Load Error #1291, please contact Sam.");
      }
    }
    return null;
  }

  /// <summary>
  /// Shows the main caption after revealDelayLength scaled seconds. StopAllCoroutines cancels it
  /// along with Loop.
  /// </summary>
  private IEnumerator DelayReveal()
  {
    yield return new WaitForSeconds(this.revealDelayLength);
    this.NowPlayingText.enabled = true;
  }

  /// <summary>
  /// Shows an image on the second screen and the mini view. If the file is missing, nothing changes
  /// and the ad stays hidden, as Loop left it.
  /// </summary>
  private void LoadImg(string filePath)
  {
    if (!File.Exists(filePath))
      return;
    this.fileData1 = File.ReadAllBytes(filePath);
    // The 2×2 size is a placeholder; LoadImage resizes the texture to the image.
    this.tex = new Texture2D(2, 2);
    this.tex.LoadImage(this.fileData1);
    this.screenTwoAdImage.color = this.full;
    this.screenTwoAdImage.texture = this.tex;
    // Width over height, for example 1920 / 1080 = 1.778, so the AspectRatioFitter keeps the
    // image's shape.
    float aspectRatio = (float) this.screenTwoAdImage.texture.width / this.screenTwoAdImage.texture.height;
    this.screenTwoAdImage.GetComponent<AspectRatioFitter>().aspectRatio = aspectRatio;
    this.screenTwoAdImage.gameObject.SetActive(true);
    this.miniAdImage.color = this.full;
    this.miniAdImage.texture = this.tex;
    this.miniAdImage.GetComponent<AspectRatioFitter>().aspectRatio = aspectRatio;
  }

  /// <summary>
  /// Loads the first image file in the logo folder onto both logo views. With no image there, the
  /// default logo objects are shown instead.
  /// </summary>
  private void LoadLogo()
  {
    string[] logoFiles = Directory.GetFiles(this.rootDrive + "SyteTo/BusinessLogo/", "*.*").Where(file => file.ToLower().EndsWith("jpg") || file.ToLower().EndsWith("jpeg") || file.ToLower().EndsWith("png")).Select(Path.GetFullPath).ToArray();
    this.Screen2LogoImage.gameObject.SetActive(false);
    this.miniLogoImage.gameObject.SetActive(false);
    if (logoFiles.Length != 0 && File.Exists(logoFiles[0]))
    {
      this.fileData1 = File.ReadAllBytes(logoFiles[0]);
      this.tex2 = new Texture2D(2, 2);
      this.tex2.LoadImage(this.fileData1);
      // 1.778 is a 16:9 fallback used when Screen2LogoImage is absent; otherwise the mini logo
      // gets the measured ratio.
      float aspectRatio = 1.778f;
      if (this.Screen2LogoImage)
      {
        // A light tint: full red and green, slightly less blue.
        this.Screen2LogoImage.color = new Color32(byte.MaxValue, byte.MaxValue, 225, byte.MaxValue);
        this.Screen2LogoImage.texture = this.tex2;
        this.Screen2LogoImage.SizeToParent();
        float width = this.Screen2LogoImage.texture.width;
        float height = this.Screen2LogoImage.texture.height;
        aspectRatio = width / height;
        this.Screen2LogoImage.GetComponent<AspectRatioFitter>().aspectRatio = aspectRatio;
        this.Screen2LogoImage.gameObject.SetActive(true);
      }
      if (this.miniLogoImage)
      {
        this.miniLogoImage.color = new Color32(byte.MaxValue, byte.MaxValue, 225, byte.MaxValue);
        this.miniLogoImage.texture = this.tex2;
        this.miniLogoImage.SizeToParent();
        this.miniLogoImage.GetComponent<AspectRatioFitter>().aspectRatio = aspectRatio;
        this.miniLogoImage.gameObject.SetActive(true);
      }
    }
    else
    {
      this.DefaultLogo.SetActive(true);
      this.MiniDefaultLogo.SetActive(true);
    }
    this.Logos.SetActive(true);
    this.MiniLogos.SetActive(true);
  }

  /// <summary>
  /// Opens a native file picker for the background mode that is on. If both the solid and tiled
  /// toggles are on, two pickers open in turn.
  /// </summary>
  public void OnBGImageSelect()
  {
    var extensions = new[] {
      new ExtensionFilter("Image Files", "png", "jpg", "jpeg", "bmp", "gif"),
      new ExtensionFilter("All Files", "*" ),
    };

    if (SolidImageTog.isOn )
      LoadBGImg(StandaloneFileBrowser.OpenFilePanel("Open File", "", extensions, false));

    if( TiledImageTog.isOn )
      LoadTiledBGImg( StandaloneFileBrowser.OpenFilePanel("Open File", "", extensions, false));
  }

  private void LoadBGImg(string[] filePath)
  {
    // A cancelled picker returns an empty array; that case, and a missing file, set imgLocation to
    // "error" and change nothing else.
    if (filePath.Length != 0 && File.Exists(filePath[0]))
    {
      this.imgLocation = filePath[0];
      byte[] data = File.ReadAllBytes(this.imgLocation);
      Texture2D texture2D = new Texture2D(2, 2);
      texture2D.LoadImage(data);
      float aspectRatio = 1.778f;
      if (this.SolidBGImage)
      {
        this.SolidBGImage.color = new Color32(byte.MaxValue, byte.MaxValue, 225, byte.MaxValue);
        this.SolidBGImage.texture = texture2D;
        this.SolidBGImage.SizeToParent();
        float width = this.SolidBGImage.texture.width;
        float height = this.SolidBGImage.texture.height;
        aspectRatio = width / height;
        this.SolidBGImage.GetComponent<AspectRatioFitter>().aspectRatio = aspectRatio;
      }
      if (this.BGPreviewImage)
      {
        this.BGPreviewImage.color = new Color32(byte.MaxValue, byte.MaxValue, 225, byte.MaxValue);
        this.BGPreviewImage.texture = texture2D;
        this.BGPreviewImage.SizeToParent();
        this.BGPreviewImage.GetComponent<AspectRatioFitter>().aspectRatio = aspectRatio;
      }
      if (this.SolidImageTog.isOn)
        this.BGPreviewImage.gameObject.SetActive(true);
      // Saves the path so GetUserSettings can reload it. Choosing an image switches the
      // default-image toggle off.
      PlayerPrefs.SetString("BGImageLocation", this.imgLocation);
      this.LoadDefaultImageTgl.isOn = false;
    }
    else
      this.imgLocation = "error";
  }

  private void LoadTiledBGImg(string[] filePath)
  {
    if (filePath.Length != 0 && File.Exists(filePath[0]))
    {
      this.tiledImgLocation = filePath[0];
      byte[] data = File.ReadAllBytes(this.tiledImgLocation);
      Texture2D texture2D = new Texture2D(2, 2);
      // Repeat wrap is set before loading so the texture tiles when its UVs scroll.
      texture2D.wrapMode = TextureWrapMode.Repeat;
      texture2D.LoadImage(data);
      float aspectRatio = 1.778f;
      if (this.TiledBGImage)
      {
        this.TiledBGImage.color = new Color32(byte.MaxValue, byte.MaxValue, 225, byte.MaxValue);
        this.TiledBGImage.texture = texture2D;
        this.TiledBGImage.SizeToParent();
        float width = this.TiledBGImage.texture.width;
        float height = this.TiledBGImage.texture.height;
        // The ratio is measured on the tiled image but applied only to its preview.
        aspectRatio = width / height;
      }
      if (this.TiledBGPreviewImage)
      {
        this.TiledBGPreviewImage.color = new Color32(byte.MaxValue, byte.MaxValue, 225, byte.MaxValue);
        this.TiledBGPreviewImage.texture = texture2D;
        this.TiledBGPreviewImage.SizeToParent();
        this.TiledBGPreviewImage.GetComponent<AspectRatioFitter>().aspectRatio = aspectRatio;
      }
      if (this.TiledImageTog.isOn)
        this.TiledBGPreviewImage.gameObject.SetActive(true);
      PlayerPrefs.SetString("TiledBGImageLocation", this.tiledImgLocation);
    }
    else
      this.tiledImgLocation = "error";
  }

  /// <summary>
  /// Pushes the three slider values into the gradient shader and shows each value with three
  /// decimals. During Startup the values come from PlayerPrefs, so they are not saved back.
  /// </summary>
  public void UpdateGradientValues()
  {
    if (!this.Startup)
    {
      PlayerPrefs.SetFloat("BingoBGAnimationDensity", this.BGAnimationDensitySlider.value);
      PlayerPrefs.SetFloat("BingoBGHorizontalSpeed", this.BGAnimationXSpeedSlider.value);
      PlayerPrefs.SetFloat("BingoBGVerticalSpeed", this.BGAnimationYSpeedSlider.value);
    }
    Material material = this.GradientSpriteRenderer.GetComponent<SpriteRenderer>().material;
    material.SetFloat("_NoiseStrength", this.BGAnimationDensitySlider.value);
    material.SetFloat("_HorizontalSpeed", this.BGAnimationXSpeedSlider.value);
    material.SetFloat("_VerticalSpeed", this.BGAnimationYSpeedSlider.value);
    this.BGAnimationDensitySlider.GetComponentInChildren<TMP_Text>().text = this.BGAnimationDensitySlider.value.ToString("F3");
    this.BGAnimationXSpeedSlider.GetComponentInChildren<TMP_Text>().text = this.BGAnimationXSpeedSlider.value.ToString("F3");
    this.BGAnimationYSpeedSlider.GetComponentInChildren<TMP_Text>().text = this.BGAnimationYSpeedSlider.value.ToString("F3");
  }

  /// <summary>
  /// Lists the songs in play order as lines named "1" to "n" with text like "3. Title", and sends
  /// all titles joined with "~" to a connected remote.
  /// </summary>
  public void Print()
  {
    this.LoadingText.SetActive(false);
    int lineNumber = 1;
    List<string> titles = new List<string>();
    foreach (string path in this.adPaths)
    {
      string title = TagLib.File.Create(this.finalDirectory + path).Tag.Title;
      titles.Add(title);
      GameObject textLine = UnityEngine.Object.Instantiate<GameObject>(this.TextLinePrefab, this.TextLineHolder);
      textLine.name = lineNumber.ToString();
      textLine.GetComponent<TextMeshProUGUI>().text = lineNumber.ToString() + ". " + title;
      ++lineNumber;
    }
    string text = string.Join("~", titles);
    if (!this.remoteConnected)
      return;
    this.Send("38", text);
  }

  /// <summary>
  /// With the default-image toggle on, it uses the built-in texture and matches the canvas's
  /// width-to-height ratio. With it off, it reloads the saved image, or turns the toggle back on
  /// when no image was ever saved.
  /// </summary>
  public void LoadDefaultBGImage()
  {
    if (this.LoadDefaultImageTgl.isOn)
    {
      this.BGPreviewImage.texture = this.defaultBGTexture;
      this.SolidBGImage.texture = this.defaultBGTexture;
      // The variable holds width divided by height, for example 1920 / 1080 = 1.778.
      float height = this.Screen2Canvas.GetComponent<RectTransform>().rect.width / this.Screen2Canvas.GetComponent<RectTransform>().rect.height;
      this.SolidBGImage.GetComponent<AspectRatioFitter>().aspectRatio = height;
      this.BGPreviewImage.GetComponent<AspectRatioFitter>().aspectRatio = height;
    }
    else if (PlayerPrefs.HasKey("BGImageLocation"))
      this.LoadBGImg(new string[1]
      {
        PlayerPrefs.GetString("BGImageLocation")
      });
    else
      this.LoadDefaultImageTgl.isOn = true;
    this.ToggleListener(this.LoadDefaultImageTgl);
  }

  /// <summary>
  /// Common handler for option toggles: it clears any error and saves the toggle's state under its
  /// object name.
  /// </summary>
  public void ToggleListener(Toggle tog)
  {
    this.errorText.text = "";
    this.SaveToggleState(tog);
  }

  /// <summary>
  /// Choosing coverall switches every pattern toggle off. SetIsOnWithoutNotify keeps their
  /// handlers, which would turn coverall back off, from running.
  /// </summary>
  public void ToggleListener1()
  {
    this.errorText.text = "";
    if (!this.CoverallToggle.isOn)
      return;
    foreach (Toggle bingoPatternToggle in this.BingoPatternToggles)
    {
      bingoPatternToggle.SetIsOnWithoutNotify(false);
      PlayerPrefs.SetString(bingoPatternToggle.name, "off");
    }
    PlayerPrefs.SetString("CoverAllTgl", "on");
  }

  /// <summary>
  /// Handler for pattern toggles. Any change to a pattern turns coverall off, so coverall and
  /// patterns are never on together.
  /// </summary>
  public void ToggleListener2(Toggle tog)
  {
    this.errorText.text = "";
    this.SaveToggleState(tog);
    if (!this.CoverallToggle.isOn)
      return;
    this.CoverallToggle.isOn = false;
    PlayerPrefs.SetString("CoverAllTgl", "off");
  }

  /// <summary>
  /// Handler for the title-mode toggles. It hides all three colour panels and then shows the one
  /// that matches the toggle that is on, found by the toggle's object name.
  /// </summary>
  public void ToggleListener3(Toggle tog)
  {
    this.errorText.text = "";
    this.SaveToggleState(tog);
    this.JustTitleColorOptions.SetActive(false);
    this.ArtistTitleColorOptions.SetActive(false);
    this.FullColorOptions.SetActive(false);
    if (tog.name == "JustTitleTgl" && tog.isOn)
      this.JustTitleColorOptions.SetActive(true);
    if (tog.name == "ArtistTitleTgl" && tog.isOn)
      this.ArtistTitleColorOptions.SetActive(true);
    if (!(tog.name == "FullFileNameTgl") || !tog.isOn)
      return;
    this.FullColorOptions.SetActive(true);
  }

  /// <summary>
  /// Handler for the background-mode toggles. Each mode shows its own option panel and display
  /// object and hides the other two. Only the gradient mode starts the unscaled-time feed in
  /// Update.
  /// </summary>
  public void ToggleListener3BG(Toggle tog)
  {
    this.errorText.text = "";
    this.UpdateUnscaledTime = false;
    this.SaveToggleState(tog);
    if (tog.name == "StaticBGTgl" && tog.isOn)
    {
      this.UpdateUnscaledTime = false;
      this.DefaultBGOption = true;
      this.StaticImageOptions.SetActive(true);
      this.TiledImageOptions.SetActive(false);
      this.MovingGradientOptions.SetActive(false);
      this.SolidBGImage.gameObject.SetActive(true);
      this.TiledBGImage.gameObject.SetActive(false);
      this.LiveAnimatedGradientArea.SetActive(false);
    }
    if (tog.name == "TiledBGTgl" && tog.isOn)
    {
      this.UpdateUnscaledTime = false;
      this.DefaultBGOption = false;
      this.StaticImageOptions.SetActive(false);
      this.TiledImageOptions.SetActive(true);
      this.MovingGradientOptions.SetActive(false);
      this.SolidBGImage.gameObject.SetActive(false);
      this.TiledBGImage.gameObject.SetActive(true);
      this.LiveAnimatedGradientArea.SetActive(false);
    }
    if (!(tog.name == "GradientBGTgl") || !tog.isOn)
      return;
    this.UpdateUnscaledTime = true;
    this.DefaultBGOption = false;
    this.StaticImageOptions.SetActive(false);
    this.TiledImageOptions.SetActive(false);
    this.MovingGradientOptions.SetActive(true);
    this.SolidBGImage.gameObject.SetActive(false);
    this.TiledBGImage.gameObject.SetActive(false);
    this.LiveAnimatedGradientArea.SetActive(true);
  }

  /// <summary>
  /// Shows or hides the reducer controls. Turning the reducer off also clears the card ranges, the
  /// exclusion list and its saved key, and both winner-reduction toggles.
  /// </summary>
  public void ToggleListener4()
  {
    this.errorText.text = "";
    if (this.Reducer.isOn)
    {
      this.PreviousWinNerfTgl.gameObject.SetActive(true);
      this.AllWinNerfTgl.gameObject.SetActive(true);
      this.CardRangeArea.SetActive(true);
      PlayerPrefs.SetString(this.Reducer.name, "on");
      this.WinningSongIndicator.gameObject.SetActive(true);
    }
    else
    {
      this.CardsFrom1.text = "";
      this.CardsTo1.text = "";
      this.CardsFrom2.text = "";
      this.CardsTo2.text = "";
      this.ExcludeCardNumber.text = "";
      foreach (object item in this.ExcludeCardList)
        UnityEngine.Object.Destroy(((Transform) item).gameObject);
      PlayerPrefs.DeleteKey("ExcludeCardList");
      this.CardsToExclude = new List<int>();
      this.Dot1.SetActive(false);
      this.Dot2.SetActive(false);
      // Switching these off through isOn runs ToggleListener6, which clears the winner lists.
      this.PreviousWinNerfTgl.isOn = false;
      this.AllWinNerfTgl.isOn = false;
      this.PreviousWinNerfTgl.gameObject.SetActive(false);
      this.AllWinNerfTgl.gameObject.SetActive(false);
      this.CardRangeArea.SetActive(false);
      PlayerPrefs.SetString(this.Reducer.name, "off");
      this.WinningSongIndicator.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Handler for the outline toggle: it saves the state, then applies or clears the outline.
  /// </summary>
  public void ToggleListener5(Toggle tog)
  {
    this.errorText.text = "";
    this.SaveToggleState(tog);
    this.SetTextOutlineColor();
  }

  /// <summary>
  /// Turning a winner-reduction toggle off clears its list in memory and its saved string. Turning
  /// it on only shows the percent input.
  /// </summary>
  public void ToggleListener6(Toggle tog)
  {
    if (tog.name == "LastWinnerNerfTgl")
    {
      if (tog.isOn)
      {
        this.SavePreviousWinner = true;
        this.PreviousPercentReductionText.gameObject.SetActive(true);
      }
      else
      {
        this.SavePreviousWinner = false;
        this.PreviousPercentReductionText.gameObject.SetActive(false);
        this.PreviousWinner.Clear();
        PlayerPrefs.SetString("PreviousWinner", "");
      }
    }
    if (tog.name == "AllWinnerNerfTgl")
    {
      if (tog.isOn)
      {
        this.SaveAllWinners = true;
        this.AllPercentReductionText.gameObject.SetActive(true);
      }
      else
      {
        this.SaveAllWinners = false;
        this.AllPercentReductionText.gameObject.SetActive(false);
        this.AllWinners.Clear();
        PlayerPrefs.SetString("AllWinners", "");
      }
    }
    this.SaveToggleState(tog);
  }

  /// <summary>
  /// Saves "on" or "off" under the toggle's object name. GetUserSettings treats anything but "on",
  /// including a missing key, as off.
  /// </summary>
  public void SaveToggleState(Toggle Tog)
  {
    if (Tog.isOn)
      PlayerPrefs.SetString(Tog.name, "on");
    else
      PlayerPrefs.SetString(Tog.name, "off");
  }

  /// <summary>
  /// float.Parse throws on text that is not a number. A value below 1 is raised to 1 on screen and
  /// in memory only, so the saved setting keeps its old value.
  /// </summary>
  public void SubmitInput(string arg0)
  {
    this.errorText.text = "";
    float result = float.Parse(this.clipLengthInput.text);
    if (result < 1f)
    {
      this.clipLengthInput.text = "1";
      this.clipLength = 1f;
    }
    else
    {
      this.clipLength = result;
      this.SaveUserSettings("1");
      // Keeps the reveal delay no longer than the clip. For example, a 10-second clip with a
      // 12-second delay lowers the delay to 10 and saves it.
      if (this.revealDelayLength <= this.clipLength)
        return;
      this.revealDelayLength = this.clipLength;
      this.RevealDelayInput.text = this.revealDelayLength.ToString();
      this.SaveUserSettings("6");
    }
  }

  /// <summary>
  /// Same rules for the gap between songs: below 1 it is raised to 1 and not saved.
  /// </summary>
  public void SubmitInput2(string arg1)
  {
    this.errorText.text = "";
    float result = float.Parse(this.delayInput.text);
    if (result < 1f)
    {
      this.delayInput.text = "1";
      this.delayLength = 1f;
    }
    else
    {
      this.delayLength = result;
      this.SaveUserSettings("2");
    }
  }

  /// <summary>
  /// Same rules for the logo interval; 1 is the smallest value accepted from this input.
  /// </summary>
  public void SubmitInput3(string arg2)
  {
    this.errorText.text = "";
    float result = float.Parse(this.logoIntervalInput.text);
    if (result < 1f)
    {
      this.logoIntervalInput.text = "1";
      this.logoLength = 1f;
    }
    else
    {
      this.logoLength = result;
      this.SaveUserSettings("3");
    }
  }

  /// <summary>
  /// Checks the first card range. Both ends must be present and positive, and the start must not
  /// exceed the end. On success it stores a RangeInt, shows Dot1, sets Range1Ready and saves the
  /// range. On failure it deletes the saved range.
  /// </summary>
  public void SubmitInput4()
  {
    this.errorText.text = "";
    this.CardRange1 = new RangeInt(0, 0);
    if (this.CardsFrom1.text != null && this.CardsFrom1.text != "")
      this._start1 = int.Parse(this.CardsFrom1.text);
    else
    {
      this.Error("Incorrect Card Range!");
      this.CardsFrom1.text = "";
      this.CardsTo1.text = "";
      PlayerPrefs.DeleteKey("mingo_card1From");
      PlayerPrefs.DeleteKey("mingo_card1To");
      this.Range1Ready = false;
      return;
    }
    if (this.CardsTo1.text != null && this.CardsTo1.text != "")
      this._end1 = int.Parse(this.CardsTo1.text);
    else
    {
      this.Error("Incorrect Card Range!");
      this.CardsFrom1.text = "";
      this.CardsTo1.text = "";
      PlayerPrefs.DeleteKey("mingo_card1From");
      PlayerPrefs.DeleteKey("mingo_card1To");
      this.Range1Ready = false;
      return;
    }
    if (this._start1 > 0 && this._end1 > 0)
    {
      if (this._start1 > this._end1)
      {
        PlayerPrefs.DeleteKey("mingo_card1From");
        PlayerPrefs.DeleteKey("mingo_card1To");
        this.Error("Incorrect Card Range!");
        this.Range1Ready = false;
        return;
      }
      // The count includes both ends: cards 1 to 100 give 100 - 0 = 100.
      this.Range1Total = this._end1 - (this._start1 - 1);
      this.CardRange1 = new RangeInt(this._start1, this.Range1Total);
      // Large ranges only bring a warning, because the filter checks every card in the range after
      // every song.
      if (this.Range1Total > 350)
        this.Error("Large card pool. Expect loading delay.");
    }
    else
    {
      PlayerPrefs.DeleteKey("mingo_card1From");
      PlayerPrefs.DeleteKey("mingo_card1To");
      this.Error("Incorrect Card Range!");
      this.Range1Ready = false;
      return;
    }
    this.Dot1.SetActive(true);
    this.Range1Ready = true;
    this.SaveUserSettings("4");
  }

  /// <summary>
  /// Checks the second range, which is optional: empty fields clear it without an error. The size
  /// warning counts both ranges together.
  /// </summary>
  public void SubmitInput5()
  {
    this.errorText.text = "";
    this.CardRange2 = new RangeInt(0, 0);
    if (this.CardsFrom2.text != null && this.CardsFrom2.text != "")
      this._start2 = int.Parse(this.CardsFrom2.text);
    else
    {
      this.CardsFrom2.text = "";
      this.CardsTo2.text = "";
      PlayerPrefs.DeleteKey("mingo_card2From");
      PlayerPrefs.DeleteKey("mingo_card2To");
      this.Range2Ready = false;
      return;
    }
    if (this.CardsTo2.text != null && this.CardsTo2.text != "")
      this._end2 = int.Parse(this.CardsTo2.text);
    else
    {
      this.CardsFrom2.text = "";
      this.CardsTo2.text = "";
      PlayerPrefs.DeleteKey("mingo_card2From");
      PlayerPrefs.DeleteKey("mingo_card2To");
      this.Range2Ready = false;
      return;
    }
    if (this._start2 > 0 && this._end2 > 0)
    {
      if (this._start2 > this._end2)
      {
        PlayerPrefs.DeleteKey("mingo_card2From");
        PlayerPrefs.DeleteKey("mingo_card2To");
        this.Error("Incorrect Card Range!");
        this.Range2Ready = false;
        return;
      }
      this.Range2Total = this._end2 - (this._start2 - 1);
      this.CardRange2 = new RangeInt(this._start2, this.Range2Total);
      if (this.Range2Total > 350 || this.Range1Total + this.Range2Total > 350)
        this.Error("Large card pool. Expect loading delay.");
    }
    else
    {
      PlayerPrefs.DeleteKey("mingo_card2From");
      PlayerPrefs.DeleteKey("mingo_card2To");
      this.Error("Incorrect Card Range!");
      this.Range2Ready = false;
      return;
    }
    this.Dot2.SetActive(true);
    this.Range2Ready = true;
    this.SaveUserSettings("5");
  }

  /// <summary>
  /// Edits the exclusion list from the button named AddBtn, RemoveBtn or ClearAllBtn. The list is
  /// then redrawn sorted and saved.
  /// </summary>
  public void SubmitInput6(Button Pressedbtn)
  {
    this.errorText.text = "";
    string name = Pressedbtn.name;
    int cardNumber;
    switch (name)
    {
      case "AddBtn":
        if (this.ExcludeCardNumber.text == "" || this.ExcludeCardNumber.text == null)
          return;
        cardNumber = int.Parse(this.ExcludeCardNumber.text);
        // A card is accepted if it falls in either range, with the end exclusive. For cards 1 to
        // 100, RangeInt(1, 100) ends at 101, so card 100 is accepted and 101 is not. Duplicates
        // are ignored.
        if (cardNumber >= this.CardRange1.start && cardNumber < this.CardRange1.end)
        {
          if (this.CardsToExclude.Contains(cardNumber))
            break;
          this.CardsToExclude.Add(cardNumber);
          break;
        }
        // CardRange2 is (0, 0) when unset, so with only range one set, any card outside it is
        // rejected here.
        if (cardNumber < this.CardRange2.start || cardNumber >= this.CardRange2.end)
        {
          this.Error("Card to exclude not in range!");
          return;
        }
        if (this.CardsToExclude.Contains(cardNumber))
          break;
        this.CardsToExclude.Add(cardNumber);
        break;
      case "RemoveBtn":
        if (this.ExcludeCardNumber.text == "" || this.ExcludeCardNumber.text == null)
          return;
        cardNumber = int.Parse(this.ExcludeCardNumber.text);
        if (!this.CardsToExclude.Contains(cardNumber))
          break;
        this.CardsToExclude.Remove(cardNumber);
        break;
      case "ClearAllBtn":
        this.CardsToExclude = new List<int>();
        break;
    }
    this.ExcludeCardNumber.text = "";
    foreach (object item in this.ExcludeCardList)
      UnityEngine.Object.Destroy(((Transform) item).gameObject);
    // The saved key is deleted first; an empty list returns with no key, which GetUserSettings
    // reads as no exclusions.
    PlayerPrefs.DeleteKey("ExcludeCardList");
    if (this.CardsToExclude.Count <= 0)
      return;
    string savedList = "";
    this.CardsToExclude.Sort();
    foreach (int excludedCard in this.CardsToExclude)
    {
      GameObject excludeLine = UnityEngine.Object.Instantiate<GameObject>(this.ExcludeLinePrefab, this.ExcludeCardList);
      string text = excludedCard.ToString();
      excludeLine.name = text;
      excludeLine.GetComponent<TextMeshProUGUI>().text = text;
      savedList = savedList + text + ",";
    }
    // Drops the trailing comma: "3,7," becomes "3,7".
    PlayerPrefs.SetString("ExcludeCardList", savedList.Substring(0, savedList.Length - 1));
  }

  /// <summary>
  /// Parses the percent input given by inputNumber (1 for previous winners, 2 for all winners) and
  /// saves it. int.Parse throws on text that is not a number.
  /// </summary>
  public void SubmitInput7(int inputNumber)
  {
    if (inputNumber == 1)
    {
      this.PreviousPercentReduction = int.Parse(this.PreviousPercentReductionText.text);
      this.SaveUserSettings("7");
    }
    if (inputNumber != 2)
      return;
    this.AllPercentReduction = int.Parse(this.AllPercentReductionText.text);
    this.SaveUserSettings("8");
  }

  /// <summary>
  /// Clears both winner lists in memory. The saved strings stay until a toggle change or a win
  /// overwrites them.
  /// </summary>
  public void ClearAllWinners()
  {
    this.AllWinners.Clear();
    this.PreviousWinner.Clear();
  }

  /// <summary>
  /// Forgets the first range after an edit. During Startup it returns at once, so restoring the
  /// saved text cannot delete the saved range.
  /// </summary>
  public void CancelReducerList1(Image Dot)
  {
    if (this.Startup)
      return;
    PlayerPrefs.DeleteKey("mingo_card1To");
    PlayerPrefs.DeleteKey("mingo_card1From");
    this.Range1Ready = false;
    Dot.gameObject.SetActive(false);
  }

  public void CancelReducerList2(Image Dot)
  {
    if (this.Startup)
      return;
    PlayerPrefs.DeleteKey("mingo_card2To");
    PlayerPrefs.DeleteKey("mingo_card2From");
    this.Range2Ready = false;
    Dot.gameObject.SetActive(false);
  }

  /// <summary>
  /// Stops play and any celebration, then loads the scene. A 0.1-second realtime wait comes first,
  /// since game time may be frozen.
  /// </summary>
  public void OnMainMenu(string scene)
  {
    this.Logos.SetActive(true);
    this.MiniLogos.SetActive(true);
    if (this.BingoPlaying)
    {
      this.BingoSound.Stop();
      this.fireworks1.Stop();
      this.fireworks2.Stop();
      this.fireworks3.Stop();
      this.fireworks4.Stop();
      this.BingoPlaying = false;
    }
    if (this.DefaultBGOption)
      this.SolidBGImage.color = this.black;
    this.Screen2Backgrounds.SetActive(true);
    this.errorText.text = "";
    this.StopAllCoroutines();
    this.clipPlayer.Stop();
    this.NowPlayingText.enabled = false;
    this.miniNowPlayingText.enabled = false;
    this.StartCoroutine(this.ResetDelay(scene));
  }

  /// <summary>
  /// Reads the reveal delay and caps it at the clip length. For example, a clip of 20 with a delay
  /// of 25 stores 20.
  /// </summary>
  public void CheckDelay()
  {
    this.revealDelayLength = float.Parse(this.RevealDelayInput.text);
    if (this.revealDelayLength > this.clipLength)
    {
      this.revealDelayLength = this.clipLength;
      this.RevealDelayInput.text = this.revealDelayLength.ToString();
    }
    this.SaveUserSettings("6");
  }

  private IEnumerator ResetDelay(string scene)
  {
    yield return new WaitForSecondsRealtime(0.1f);
    SceneManager.LoadScene(scene);
  }

  /// <summary>
  /// Undoes Pause. With timeScale back at 1, Loop's scaled waits and the countdown run again.
  /// </summary>
  public void Resume()
  {
    this.MainMenuButton.SetActive(false);
    this.miniCardToCheckImage.SetActive(false);
    this.Screen2CardToCheckImage.SetActive(false);
    this.IsPaused = false;
    Time.timeScale = 1f;
    this.clipPlayer.Play();
    this.CheckCardBtn.gameObject.SetActive(false);
    if (!this.remoteConnected)
      return;
    this.Send("42", "3");
  }

  /// <summary>
  /// Freezes game time. Loop's scaled waits stop, and the manual card check, which uses realtime
  /// waits, is made available.
  /// </summary>
  public void Pause()
  {
    this.IsPaused = true;
    Time.timeScale = 0.0f;
    this.clipPlayer.Pause();
    this.MainMenuButton.SetActive(true);
    this.CheckCardBtn.gameObject.SetActive(true);
    if (!this.remoteConnected)
      return;
    this.Send("42", "2");
  }

  /// <summary>
  /// Accepts card numbers 1 to 1000. It resets both grids to white and starts CheckCard only if a
  /// pattern or coverall is on.
  /// </summary>
  public void StartCheckCard()
  {
    this.SubmitCardBtn.gameObject.SetActive(false);
    if (this.CardNumberInput.text == "")
      return;
    this.CardNumber = int.Parse(this.CardNumberInput.text);
    if (this.CardNumber < 1 || this.CardNumber > 1000)
    {
      this.Error("Invalid Card Number (1 - 1000)");
    }
    else
    {
      this.errorText.text = "";
      // Stops an earlier flash so it cannot repaint the cells this check colours.
      if (this._FlashBingo != null)
        this.StopCoroutine(this._FlashBingo);
      foreach (GameObject boxes in this.BoxesColor)
        boxes.GetComponent<Image>().color = Color.white;
      foreach (GameObject boxes in this.Screen2BoxesColor)
        boxes.GetComponent<Image>().color = Color.white;
      foreach (bool patternOn in new bool[30]
      {
        this.Line.isOn,
        this.Diagonal.isOn,
        this.FourCorner.isOn,
        this.Stamp.isOn,
        this.LargeStamp.isOn,
        this.Box.isOn,
        this.LargeBox.isOn,
        this.HugeBox.isOn,
        this.HugeDiamond.isOn,
        this.SmallPlus.isOn,
        this.HugePlus.isOn,
        this.HashTag.isOn,
        this.M.isOn,
        this.CrazyL.isOn,
        this.T.isOn,
        this.X.isOn,
        this.H.isOn,
        this.I.isOn,
        this.CrazyT.isOn,
        this.Z.isOn,
        this.F.isOn,
        this.G.isOn,
        this.Heart.isOn,
        this.CrazyArrow.isOn,
        this.HugeStamp.isOn,
        this.N.isOn,
        this.S.isOn,
        this.R.isOn,
        this.W.isOn,
        this.CoverallToggle.isOn
      })
      {
        if (patternOn)
        {
          this.StartCoroutine(this.CheckCard(this.CardNumber));
          return;
        }
      }
      this.Error("Choose a Bingo Pattern!");
    }
  }

  /// <summary>
  /// Tests every card in the ready ranges except excluded cards and the first winner. Winners are
  /// appended to FinalList by Checker_Print. The return value is always false and serves only as
  /// the yield value in MultiWinnerFilter.
  /// </summary>
  private bool StartCheckingCards()
  {
    if (this.Range1Ready)
    {
      for (int start = this.CardRange1.start; start < this.CardRange1.end; ++start)
      {
        if (!this.CardsToExclude.Contains(start) && start != this.firstWinnerNumber)
          this.CheckWinnerCount(start);
      }
    }
    if (this.Range2Ready)
    {
      for (int start = this.CardRange2.start; start < this.CardRange2.end; ++start)
      {
        if (!this.CardsToExclude.Contains(start) && start != this.firstWinnerNumber)
          this.CheckWinnerCount(start);
      }
    }
    return false;
  }

  /// <summary>
  /// Marks one card's cells from the filter's played songs and adds the card to FinalList when any
  /// enabled pattern is complete. It returns after the first match, so a card is added at most once
  /// per call.
  /// </summary>
  private void CheckWinnerCount(int CardNum)
  {
    string card = "Card " + CardNum.ToString();
    this.playedBoxes = new List<string>();
    // Card N is stored at index N - 1. A card past the end of the data, a null line, or a line
    // without "Card N" ends the check.
    this.checker_data_String = CardNum <= this.AllCardsInDatabase.Count ? this.AllCardsInDatabase[CardNum - 1] : null;
    if (this.checker_data_String == null || !this.checker_data_String.Contains(card))
      return;
    this.cardSongNumber = this.checker_data_String.Split(',');
    // The exact first-field test is needed because Contains("Card 1") also matches "Card 10".
    if (this.cardSongNumber[0] == card)
    {
      // The centre cell 24 is marked without a song.
      this.playedBoxes.Add("24");
      foreach (string playedSongNumber in this.playedSongNumbers)
      {
        // Field index i holds the song for cell i - 1. A song number found in several cells marks
        // all of them.
        for (int index = 1; index < 25; ++index)
        {
          int cell = index - 1;
          if (this.cardSongNumber[index] == playedSongNumber)
            this.playedBoxes.Add(cell.ToString());
        }
      }
    }
    // Coverall replaces all other patterns. Otherwise four corners is tested first, then each
    // enabled pattern in a fixed order.
    if (!this.CoverallToggle.isOn)
    {
      // Intersect returns distinct items, so a cell marked twice still counts once and the length
      // equals the set size only when every cell is marked.
      if (this.FourCorner.isOn && this.combo13.Intersect(this.playedBoxes).ToArray().Length == 4)
      {
        this.Checker_Print(CardNum);
      }
      else
      {
        if (this.Line.isOn)
        {
          foreach (string[] markedCells in new string[10][]
          {
            this.combo1.Intersect(this.playedBoxes).ToArray(),
            this.combo2.Intersect(this.playedBoxes).ToArray(),
            this.combo3.Intersect(this.playedBoxes).ToArray(),
            this.combo4.Intersect(this.playedBoxes).ToArray(),
            this.combo5.Intersect(this.playedBoxes).ToArray(),
            this.combo6.Intersect(this.playedBoxes).ToArray(),
            this.combo7.Intersect(this.playedBoxes).ToArray(),
            this.combo8.Intersect(this.playedBoxes).ToArray(),
            this.combo9.Intersect(this.playedBoxes).ToArray(),
            this.combo10.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 5)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.Diagonal.isOn)
        {
          foreach (string[] markedCells in new string[2][]
          {
            this.combo11.Intersect(this.playedBoxes).ToArray(),
            this.combo12.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 5)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.Stamp.isOn)
        {
          foreach (string[] markedCells in new string[16][]
          {
            this.combo14.Intersect(this.playedBoxes).ToArray(),
            this.combo15.Intersect(this.playedBoxes).ToArray(),
            this.combo16.Intersect(this.playedBoxes).ToArray(),
            this.combo17.Intersect(this.playedBoxes).ToArray(),
            this.combo18.Intersect(this.playedBoxes).ToArray(),
            this.combo19.Intersect(this.playedBoxes).ToArray(),
            this.combo20.Intersect(this.playedBoxes).ToArray(),
            this.combo21.Intersect(this.playedBoxes).ToArray(),
            this.combo22.Intersect(this.playedBoxes).ToArray(),
            this.combo23.Intersect(this.playedBoxes).ToArray(),
            this.combo24.Intersect(this.playedBoxes).ToArray(),
            this.combo25.Intersect(this.playedBoxes).ToArray(),
            this.combo26.Intersect(this.playedBoxes).ToArray(),
            this.combo27.Intersect(this.playedBoxes).ToArray(),
            this.combo28.Intersect(this.playedBoxes).ToArray(),
            this.combo29.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 4)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.CrazyL.isOn)
        {
          foreach (string[] markedCells in new string[4][]
          {
            this.combo39.Intersect(this.playedBoxes).ToArray(),
            this.combo40.Intersect(this.playedBoxes).ToArray(),
            this.combo41.Intersect(this.playedBoxes).ToArray(),
            this.combo42.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 9)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.CrazyT.isOn)
        {
          foreach (string[] markedCells in new string[4][]
          {
            this.combo43.Intersect(this.playedBoxes).ToArray(),
            this.combo44.Intersect(this.playedBoxes).ToArray(),
            this.combo45.Intersect(this.playedBoxes).ToArray(),
            this.combo46.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 9)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.X.isOn)
        {
          foreach (string[] markedCells in new string[1][]
          {
            this.combo47.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 9)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.H.isOn)
        {
          foreach (string[] markedCells in new string[1][]
          {
            this.combo48.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 13)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.I.isOn)
        {
          foreach (string[] markedCells in new string[1][]
          {
            this.combo49.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 13)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.LargeStamp.isOn)
        {
          foreach (string[] markedCells in new string[9][]
          {
            this.combo50.Intersect(this.playedBoxes).ToArray(),
            this.combo51.Intersect(this.playedBoxes).ToArray(),
            this.combo52.Intersect(this.playedBoxes).ToArray(),
            this.combo53.Intersect(this.playedBoxes).ToArray(),
            this.combo54.Intersect(this.playedBoxes).ToArray(),
            this.combo55.Intersect(this.playedBoxes).ToArray(),
            this.combo56.Intersect(this.playedBoxes).ToArray(),
            this.combo57.Intersect(this.playedBoxes).ToArray(),
            this.combo58.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 9)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.Box.isOn)
        {
          foreach (string[] markedCells in new string[9][]
          {
            this.combo59.Intersect(this.playedBoxes).ToArray(),
            this.combo60.Intersect(this.playedBoxes).ToArray(),
            this.combo61.Intersect(this.playedBoxes).ToArray(),
            this.combo62.Intersect(this.playedBoxes).ToArray(),
            this.combo63.Intersect(this.playedBoxes).ToArray(),
            this.combo64.Intersect(this.playedBoxes).ToArray(),
            this.combo65.Intersect(this.playedBoxes).ToArray(),
            this.combo66.Intersect(this.playedBoxes).ToArray(),
            this.combo67.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 8)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.LargeBox.isOn)
        {
          foreach (string[] markedCells in new string[4][]
          {
            this.combo68.Intersect(this.playedBoxes).ToArray(),
            this.combo69.Intersect(this.playedBoxes).ToArray(),
            this.combo70.Intersect(this.playedBoxes).ToArray(),
            this.combo71.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 12)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.HugeBox.isOn)
        {
          foreach (string[] markedCells in new string[1][]
          {
            this.combo72.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 16)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.HugeDiamond.isOn)
        {
          foreach (string[] markedCells in new string[1][]
          {
            this.combo73.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 8)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.HugePlus.isOn)
        {
          foreach (string[] markedCells in new string[1][]
          {
            this.combo74.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 9)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.M.isOn)
        {
          foreach (string[] markedCells in new string[1][]
          {
            this.combo75.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 13)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.HashTag.isOn)
        {
          foreach (string[] markedCells in new string[1][]
          {
            this.combo76.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 16)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.T.isOn)
        {
          foreach (string[] markedCells in new string[1][]
          {
            this.combo77.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 9)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.Z.isOn)
        {
          foreach (string[] markedCells in new string[1][]
          {
            this.combo78.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 13)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.F.isOn)
        {
          foreach (string[] markedCells in new string[1][]
          {
            this.combo79.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 12)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.G.isOn)
        {
          foreach (string[] markedCells in new string[1][]
          {
            this.combo80.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 15)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.Heart.isOn)
        {
          foreach (string[] markedCells in new string[1][]
          {
            this.combo81.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 10)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.CrazyArrow.isOn)
        {
          foreach (string[] markedCells in new string[4][]
          {
            this.combo82.Intersect(this.playedBoxes).ToArray(),
            this.combo83.Intersect(this.playedBoxes).ToArray(),
            this.combo84.Intersect(this.playedBoxes).ToArray(),
            this.combo85.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 11)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.HugeStamp.isOn)
        {
          foreach (string[] markedCells in new string[4][]
          {
            this.combo86.Intersect(this.playedBoxes).ToArray(),
            this.combo87.Intersect(this.playedBoxes).ToArray(),
            this.combo88.Intersect(this.playedBoxes).ToArray(),
            this.combo89.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 16)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.N.isOn)
        {
          foreach (string[] markedCells in new string[1][]
          {
            this.combo90.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 13)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.S.isOn)
        {
          foreach (string[] markedCells in new string[1][]
          {
            this.combo91.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 13)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.R.isOn)
        {
          foreach (string[] markedCells in new string[2][]
          {
            this.combo92.Intersect(this.playedBoxes).ToArray(),
            this.combo93.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 14)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
        if (this.W.isOn)
        {
          foreach (string[] markedCells in new string[1][]
          {
            this.combo94.Intersect(this.playedBoxes).ToArray()
          })
          {
            if (markedCells.Length == 13)
            {
              this.Checker_Print(CardNum);
              return;
            }
          }
        }
      }
    }
    else
    {
      foreach (string[] markedCells in new string[1][]
      {
        this.combo95.Intersect(this.playedBoxes).ToArray()
      })
      {
        if (markedCells.Length == 25)
        {
          this.Checker_Print(CardNum);
          return;
        }
      }
    }
  }

  /// <summary>
  /// Adds a winning card to FinalList. The first winner of an attempt is also stored, so that
  /// StartCheckingCards skips it in phase two.
  /// </summary>
  public void Checker_Print(int _cardNumber)
  {
    if (!this.firstWinner)
    {
      this.firstWinner = true;
      this.FinalList.Add(_cardNumber);
      this.firstWinnerNumber = _cardNumber;
    }
    else
      this.FinalList.Add(_cardNumber);
  }

  /// <summary>
  /// Manually checks one card. It finds the card's line in the CSV, shows its song titles, marks
  /// played cells one by one, then flashes the first enabled complete pattern in the same order
  /// CheckWinnerCount uses.
  /// </summary>
  private IEnumerator CheckCard(int CardNum)
  {
    // Discarding the reader's buffer before seeking is needed for ReadLine to start again at the
    // first line.
    this.strReader.DiscardBufferedData();
    this.strReader.BaseStream.Seek(0L, SeekOrigin.Begin);
    this.CardToCheck = new List<string>();
    string card = "Card " + CardNum.ToString();
    this.playedBoxes = new List<string>();
    for (int lineIndex = 0; lineIndex < 1001; ++lineIndex)
    {
      string line = this.strReader.ReadLine();
      if (line == null)
        yield break;
      // A line that only contains the card text, such as "Card 10" when looking for "Card 1", is
      // skipped by the exact first-field test below.
      if (!line.Contains(card))
        continue;
      this.cardSongNumber = line.Split(',');
      if (this.cardSongNumber[0] != card)
        continue;
      for (int index = 1; index < 25; ++index)
        this.CardToCheck.Add(this.cardSongNumber[index].ToString());
      for (int index = 0; index < this.Boxes.Length; ++index)
      {
        // Song number n shows the title of adPaths2b[n - 1]. A file without a title or with track
        // 0 leaves that box's old text.
        int songNumber = int.Parse(this.CardToCheck[index]);
        TagLib.File file = TagLib.File.Create(this.adPaths2b[songNumber - 1]);
        if (file.Tag.Title != null && file.Tag.Track != 0U)
        {
          this.Boxes[index].text = file.Tag.Title;
          this.miniBoxes[index].text = file.Tag.Title;
        }
      }
      this.miniCardToCheckImage.SetActive(true);
      this.Screen2CardToCheckImage.SetActive(true);
      this.playedBoxes.Add("24");
      foreach (GameObject boxes in this.BoxesColor)
        boxes.GetComponent<Image>().color = Color.white;
      foreach (GameObject boxes in this.Screen2BoxesColor)
        boxes.GetComponent<Image>().color = Color.white;
      // Marks a cell for each song Loop has started whose number appears in that cell.
      foreach (uint playedSong in this.played)
      {
        for (int index = 1; index < 25; ++index)
        {
          int cell = index - 1;
          if (this.cardSongNumber[index] == playedSong.ToString())
            this.playedBoxes.Add(cell.ToString());
        }
      }
      bool CleanWin = false;
      // Cells turn blue one by one with a 0.3-second realtime wait each, so 10 marked cells take 3
      // seconds, paused or not.
      foreach (string playedBox in this.playedBoxes)
      {
        int index = int.Parse(playedBox);
        this.BoxesColor[index].GetComponent<Image>().color = Color.blue;
        // A clean win needs a marked cell showing the title of the current song, which is dir's
        // title.
        if (this.BoxesColor[index].GetComponentInChildren<TextMeshProUGUI>(true).text == this.dir.Tag.Title)
          CleanWin = true;
        this.Screen2BoxesColor[index].GetComponent<Image>().color = Color.blue;
        yield return new WaitForSecondsRealtime(0.3f);
      }
      // Green, unless CleanCheck is on and no marked cell matched the current song, in which case
      // red.
      this.FlashColor = !(this.CleanCheck.isOn && !CleanWin) ? Color.green : Color.red;
      // Ends the scan once the card's line has been handled.
      lineIndex = 1001;
    }
    if (!this.CoverallToggle.isOn)
    {
      if (this.FourCorner.isOn)
      {
        string[] corners = this.combo13.Intersect(this.playedBoxes).ToArray();
        if (corners.Length == 4)
        {
          this.CardWinAnimate4(corners[0], corners[1], corners[2], corners[3]);
          yield break;
        }
      }
      if (this.Line.isOn)
      {
        foreach (string[] markedCells in new string[10][]
        {
          this.combo1.Intersect(this.playedBoxes).ToArray(),
          this.combo2.Intersect(this.playedBoxes).ToArray(),
          this.combo3.Intersect(this.playedBoxes).ToArray(),
          this.combo4.Intersect(this.playedBoxes).ToArray(),
          this.combo5.Intersect(this.playedBoxes).ToArray(),
          this.combo6.Intersect(this.playedBoxes).ToArray(),
          this.combo7.Intersect(this.playedBoxes).ToArray(),
          this.combo8.Intersect(this.playedBoxes).ToArray(),
          this.combo9.Intersect(this.playedBoxes).ToArray(),
          this.combo10.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 5)
          {
            this.CardWinAnimate5(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4]);
            yield break;
          }
        }
      }
      if (this.Diagonal.isOn)
      {
        foreach (string[] markedCells in new string[2][]
        {
          this.combo11.Intersect(this.playedBoxes).ToArray(),
          this.combo12.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 5)
          {
            this.CardWinAnimate5(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4]);
            yield break;
          }
        }
      }
      if (this.Stamp.isOn)
      {
        foreach (string[] markedCells in new string[16][]
        {
          this.combo14.Intersect(this.playedBoxes).ToArray(),
          this.combo15.Intersect(this.playedBoxes).ToArray(),
          this.combo16.Intersect(this.playedBoxes).ToArray(),
          this.combo17.Intersect(this.playedBoxes).ToArray(),
          this.combo18.Intersect(this.playedBoxes).ToArray(),
          this.combo19.Intersect(this.playedBoxes).ToArray(),
          this.combo20.Intersect(this.playedBoxes).ToArray(),
          this.combo21.Intersect(this.playedBoxes).ToArray(),
          this.combo22.Intersect(this.playedBoxes).ToArray(),
          this.combo23.Intersect(this.playedBoxes).ToArray(),
          this.combo24.Intersect(this.playedBoxes).ToArray(),
          this.combo25.Intersect(this.playedBoxes).ToArray(),
          this.combo26.Intersect(this.playedBoxes).ToArray(),
          this.combo27.Intersect(this.playedBoxes).ToArray(),
          this.combo28.Intersect(this.playedBoxes).ToArray(),
          this.combo29.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 4)
          {
            this.CardWinAnimate4(markedCells[0], markedCells[1], markedCells[2], markedCells[3]);
            yield break;
          }
        }
      }
      if (this.CrazyL.isOn)
      {
        foreach (string[] markedCells in new string[4][]
        {
          this.combo39.Intersect(this.playedBoxes).ToArray(),
          this.combo40.Intersect(this.playedBoxes).ToArray(),
          this.combo41.Intersect(this.playedBoxes).ToArray(),
          this.combo42.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 9)
          {
            this.CardWinAnimate9(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8]);
            yield break;
          }
        }
      }
      if (this.CrazyT.isOn)
      {
        foreach (string[] markedCells in new string[4][]
        {
          this.combo43.Intersect(this.playedBoxes).ToArray(),
          this.combo44.Intersect(this.playedBoxes).ToArray(),
          this.combo45.Intersect(this.playedBoxes).ToArray(),
          this.combo46.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 9)
          {
            this.CardWinAnimate9(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8]);
            yield break;
          }
        }
      }
      if (this.X.isOn)
      {
        foreach (string[] markedCells in new string[1][]
        {
          this.combo47.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 9)
          {
            this.CardWinAnimate9(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8]);
            yield break;
          }
        }
      }
      if (this.H.isOn)
      {
        foreach (string[] markedCells in new string[1][]
        {
          this.combo48.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 13)
          {
            this.CardWinAnimate13(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8], markedCells[9], markedCells[10], markedCells[11], markedCells[12]);
            yield break;
          }
        }
      }
      if (this.I.isOn)
      {
        foreach (string[] markedCells in new string[1][]
        {
          this.combo49.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 13)
          {
            this.CardWinAnimate13(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8], markedCells[9], markedCells[10], markedCells[11], markedCells[12]);
            yield break;
          }
        }
      }
      if (this.LargeStamp.isOn)
      {
        foreach (string[] markedCells in new string[9][]
        {
          this.combo50.Intersect(this.playedBoxes).ToArray(),
          this.combo51.Intersect(this.playedBoxes).ToArray(),
          this.combo52.Intersect(this.playedBoxes).ToArray(),
          this.combo53.Intersect(this.playedBoxes).ToArray(),
          this.combo54.Intersect(this.playedBoxes).ToArray(),
          this.combo55.Intersect(this.playedBoxes).ToArray(),
          this.combo56.Intersect(this.playedBoxes).ToArray(),
          this.combo57.Intersect(this.playedBoxes).ToArray(),
          this.combo58.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 9)
          {
            this.CardWinAnimate9(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8]);
            yield break;
          }
        }
      }
      if (this.Box.isOn)
      {
        foreach (string[] markedCells in new string[9][]
        {
          this.combo59.Intersect(this.playedBoxes).ToArray(),
          this.combo60.Intersect(this.playedBoxes).ToArray(),
          this.combo61.Intersect(this.playedBoxes).ToArray(),
          this.combo62.Intersect(this.playedBoxes).ToArray(),
          this.combo63.Intersect(this.playedBoxes).ToArray(),
          this.combo64.Intersect(this.playedBoxes).ToArray(),
          this.combo65.Intersect(this.playedBoxes).ToArray(),
          this.combo66.Intersect(this.playedBoxes).ToArray(),
          this.combo67.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 8)
          {
            this.CardWinAnimate8(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7]);
            yield break;
          }
        }
      }
      if (this.LargeBox.isOn)
      {
        foreach (string[] markedCells in new string[4][]
        {
          this.combo68.Intersect(this.playedBoxes).ToArray(),
          this.combo69.Intersect(this.playedBoxes).ToArray(),
          this.combo70.Intersect(this.playedBoxes).ToArray(),
          this.combo71.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 12)
          {
            this.CardWinAnimate12(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8], markedCells[9], markedCells[10], markedCells[11]);
            yield break;
          }
        }
      }
      if (this.HugeBox.isOn)
      {
        foreach (string[] markedCells in new string[1][]
        {
          this.combo72.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 16)
          {
            this.CardWinAnimate16(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8], markedCells[9], markedCells[10], markedCells[11], markedCells[12], markedCells[13], markedCells[14], markedCells[15]);
            yield break;
          }
        }
      }
      if (this.HugeDiamond.isOn)
      {
        foreach (string[] markedCells in new string[1][]
        {
          this.combo73.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 8)
          {
            this.CardWinAnimate8(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7]);
            yield break;
          }
        }
      }
      if (this.HugePlus.isOn)
      {
        foreach (string[] markedCells in new string[1][]
        {
          this.combo74.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 9)
          {
            this.CardWinAnimate9(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8]);
            yield break;
          }
        }
      }
      if (this.M.isOn)
      {
        foreach (string[] markedCells in new string[1][]
        {
          this.combo75.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 13)
          {
            this.CardWinAnimate13(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8], markedCells[9], markedCells[10], markedCells[11], markedCells[12]);
            yield break;
          }
        }
      }
      if (this.HashTag.isOn)
      {
        foreach (string[] markedCells in new string[1][]
        {
          this.combo76.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 16)
          {
            this.CardWinAnimate16(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8], markedCells[9], markedCells[10], markedCells[11], markedCells[12], markedCells[13], markedCells[14], markedCells[15]);
            yield break;
          }
        }
      }
      if (this.T.isOn)
      {
        foreach (string[] markedCells in new string[1][]
        {
          this.combo77.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 9)
          {
            this.CardWinAnimate9(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8]);
            yield break;
          }
        }
      }
      if (this.Z.isOn)
      {
        foreach (string[] markedCells in new string[1][]
        {
          this.combo78.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 13)
          {
            this.CardWinAnimate13(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8], markedCells[9], markedCells[10], markedCells[11], markedCells[12]);
            yield break;
          }
        }
      }
      if (this.F.isOn)
      {
        foreach (string[] markedCells in new string[1][]
        {
          this.combo79.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 12)
          {
            this.CardWinAnimate12(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8], markedCells[9], markedCells[10], markedCells[11]);
            yield break;
          }
        }
      }
      if (this.G.isOn)
      {
        foreach (string[] markedCells in new string[1][]
        {
          this.combo80.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 15)
          {
            this.CardWinAnimate15(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8], markedCells[9], markedCells[10], markedCells[11], markedCells[12], markedCells[13], markedCells[14]);
            yield break;
          }
        }
      }
      if (this.Heart.isOn)
      {
        foreach (string[] markedCells in new string[1][]
        {
          this.combo81.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 10)
          {
            this.CardWinAnimate10(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8], markedCells[9]);
            yield break;
          }
        }
      }
      if (this.CrazyArrow.isOn)
      {
        foreach (string[] markedCells in new string[4][]
        {
          this.combo82.Intersect(this.playedBoxes).ToArray(),
          this.combo83.Intersect(this.playedBoxes).ToArray(),
          this.combo84.Intersect(this.playedBoxes).ToArray(),
          this.combo85.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 11)
          {
            this.CardWinAnimate11(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8], markedCells[9], markedCells[10]);
            yield break;
          }
        }
      }
      if (this.HugeStamp.isOn)
      {
        foreach (string[] markedCells in new string[4][]
        {
          this.combo86.Intersect(this.playedBoxes).ToArray(),
          this.combo87.Intersect(this.playedBoxes).ToArray(),
          this.combo88.Intersect(this.playedBoxes).ToArray(),
          this.combo89.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 16)
          {
            this.CardWinAnimate16(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8], markedCells[9], markedCells[10], markedCells[11], markedCells[12], markedCells[13], markedCells[14], markedCells[15]);
            yield break;
          }
        }
      }
      if (this.N.isOn)
      {
        foreach (string[] markedCells in new string[1][]
        {
          this.combo90.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 13)
          {
            this.CardWinAnimate13(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8], markedCells[9], markedCells[10], markedCells[11], markedCells[12]);
            yield break;
          }
        }
      }
      if (this.S.isOn)
      {
        foreach (string[] markedCells in new string[1][]
        {
          this.combo91.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 13)
          {
            this.CardWinAnimate13(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8], markedCells[9], markedCells[10], markedCells[11], markedCells[12]);
            yield break;
          }
        }
      }
      if (this.R.isOn)
      {
        foreach (string[] markedCells in new string[2][]
        {
          this.combo92.Intersect(this.playedBoxes).ToArray(),
          this.combo93.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 14)
          {
            this.CardWinAnimate14(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8], markedCells[9], markedCells[10], markedCells[11], markedCells[12], markedCells[13]);
            yield break;
          }
        }
      }
      if (this.W.isOn)
      {
        foreach (string[] markedCells in new string[1][]
        {
          this.combo94.Intersect(this.playedBoxes).ToArray()
        })
        {
          if (markedCells.Length == 13)
          {
            this.CardWinAnimate13(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8], markedCells[9], markedCells[10], markedCells[11], markedCells[12]);
            yield break;
          }
        }
      }
    }
    else
    {
      foreach (string[] markedCells in new string[1][]
      {
        this.combo95.Intersect(this.playedBoxes).ToArray()
      })
      {
        if (markedCells.Length == 25)
        {
          this.CardWinAnimate25(markedCells[0], markedCells[1], markedCells[2], markedCells[3], markedCells[4], markedCells[5], markedCells[6], markedCells[7], markedCells[8], markedCells[9], markedCells[10], markedCells[11], markedCells[12], markedCells[13], markedCells[14], markedCells[15], markedCells[16], markedCells[17], markedCells[18], markedCells[19], markedCells[20], markedCells[21], markedCells[22], markedCells[23], markedCells[24]);
          yield break;
        }
      }
    }
    // Cleared only when no pattern matched. After a match the number must stay, because FlashBingo
    // reads it from this input.
    this.CardNumberInput.SetTextWithoutNotify("");
  }

  /// <summary>
  /// Turns the four cell strings into indices and starts the flash. The handle is kept so
  /// StartCheckCard can stop it. Used for four corners and the 2×2 blocks.
  /// </summary>
  private void CardWinAnimate4(string s1, string s2, string s3, string s4)
  {
    int int32_1 = Convert.ToInt32(s1);
    int int32_2 = Convert.ToInt32(s2);
    int int32_3 = Convert.ToInt32(s3);
    int int32_4 = Convert.ToInt32(s4);
    int[] ia = new int[4]
    {
      int32_1,
      int32_2,
      int32_3,
      int32_4
    };
    this._FlashBingo = this.StartCoroutine(this.FlashBingo(ia));
  }

  /// <summary>
  /// Five-cell flash, used for rows, columns and diagonals.
  /// </summary>
  private void CardWinAnimate5(string s1, string s2, string s3, string s4, string s5)
  {
    int int32_1 = Convert.ToInt32(s1);
    int int32_2 = Convert.ToInt32(s2);
    int int32_3 = Convert.ToInt32(s3);
    int int32_4 = Convert.ToInt32(s4);
    int int32_5 = Convert.ToInt32(s5);
    int[] ia = new int[5]
    {
      int32_1,
      int32_2,
      int32_3,
      int32_4,
      int32_5
    };
    this._FlashBingo = this.StartCoroutine(this.FlashBingo(ia));
  }

  /// <summary>
  /// Eight-cell flash, used for the Box and HugeDiamond toggles.
  /// </summary>
  private void CardWinAnimate8(
    string s1,
    string s2,
    string s3,
    string s4,
    string s5,
    string s6,
    string s7,
    string s8)
  {
    int int32_1 = Convert.ToInt32(s1);
    int int32_2 = Convert.ToInt32(s2);
    int int32_3 = Convert.ToInt32(s3);
    int int32_4 = Convert.ToInt32(s4);
    int int32_5 = Convert.ToInt32(s5);
    int int32_6 = Convert.ToInt32(s6);
    int int32_7 = Convert.ToInt32(s7);
    int int32_8 = Convert.ToInt32(s8);
    int[] ia = new int[8]
    {
      int32_1,
      int32_2,
      int32_3,
      int32_4,
      int32_5,
      int32_6,
      int32_7,
      int32_8
    };
    this._FlashBingo = this.StartCoroutine(this.FlashBingo(ia));
  }

  /// <summary>
  /// Nine-cell flash, used for the CrazyL, CrazyT, X, LargeStamp, HugePlus and T toggles.
  /// </summary>
  private void CardWinAnimate9(
    string s1,
    string s2,
    string s3,
    string s4,
    string s5,
    string s6,
    string s7,
    string s8,
    string s9)
  {
    int int32_1 = Convert.ToInt32(s1);
    int int32_2 = Convert.ToInt32(s2);
    int int32_3 = Convert.ToInt32(s3);
    int int32_4 = Convert.ToInt32(s4);
    int int32_5 = Convert.ToInt32(s5);
    int int32_6 = Convert.ToInt32(s6);
    int int32_7 = Convert.ToInt32(s7);
    int int32_8 = Convert.ToInt32(s8);
    int int32_9 = Convert.ToInt32(s9);
    int[] ia = new int[9]
    {
      int32_1,
      int32_2,
      int32_3,
      int32_4,
      int32_5,
      int32_6,
      int32_7,
      int32_8,
      int32_9
    };
    this._FlashBingo = this.StartCoroutine(this.FlashBingo(ia));
  }

  /// <summary>
  /// Ten-cell flash, used for the Heart toggle.
  /// </summary>
  private void CardWinAnimate10(
    string s1,
    string s2,
    string s3,
    string s4,
    string s5,
    string s6,
    string s7,
    string s8,
    string s9,
    string s10)
  {
    int int32_1 = Convert.ToInt32(s1);
    int int32_2 = Convert.ToInt32(s2);
    int int32_3 = Convert.ToInt32(s3);
    int int32_4 = Convert.ToInt32(s4);
    int int32_5 = Convert.ToInt32(s5);
    int int32_6 = Convert.ToInt32(s6);
    int int32_7 = Convert.ToInt32(s7);
    int int32_8 = Convert.ToInt32(s8);
    int int32_9 = Convert.ToInt32(s9);
    int int32_10 = Convert.ToInt32(s10);
    int[] ia = new int[10]
    {
      int32_1,
      int32_2,
      int32_3,
      int32_4,
      int32_5,
      int32_6,
      int32_7,
      int32_8,
      int32_9,
      int32_10
    };
    this._FlashBingo = this.StartCoroutine(this.FlashBingo(ia));
  }

  /// <summary>
  /// Eleven-cell flash, used for the CrazyArrow toggle.
  /// </summary>
  private void CardWinAnimate11(
    string s1,
    string s2,
    string s3,
    string s4,
    string s5,
    string s6,
    string s7,
    string s8,
    string s9,
    string s10,
    string s11)
  {
    int int32_1 = Convert.ToInt32(s1);
    int int32_2 = Convert.ToInt32(s2);
    int int32_3 = Convert.ToInt32(s3);
    int int32_4 = Convert.ToInt32(s4);
    int int32_5 = Convert.ToInt32(s5);
    int int32_6 = Convert.ToInt32(s6);
    int int32_7 = Convert.ToInt32(s7);
    int int32_8 = Convert.ToInt32(s8);
    int int32_9 = Convert.ToInt32(s9);
    int int32_10 = Convert.ToInt32(s10);
    int int32_11 = Convert.ToInt32(s11);
    int[] ia = new int[11]
    {
      int32_1,
      int32_2,
      int32_3,
      int32_4,
      int32_5,
      int32_6,
      int32_7,
      int32_8,
      int32_9,
      int32_10,
      int32_11
    };
    this._FlashBingo = this.StartCoroutine(this.FlashBingo(ia));
  }

  /// <summary>
  /// Twelve-cell flash, used for the LargeBox and F toggles.
  /// </summary>
  private void CardWinAnimate12(
    string s1,
    string s2,
    string s3,
    string s4,
    string s5,
    string s6,
    string s7,
    string s8,
    string s9,
    string s10,
    string s11,
    string s12)
  {
    int int32_1 = Convert.ToInt32(s1);
    int int32_2 = Convert.ToInt32(s2);
    int int32_3 = Convert.ToInt32(s3);
    int int32_4 = Convert.ToInt32(s4);
    int int32_5 = Convert.ToInt32(s5);
    int int32_6 = Convert.ToInt32(s6);
    int int32_7 = Convert.ToInt32(s7);
    int int32_8 = Convert.ToInt32(s8);
    int int32_9 = Convert.ToInt32(s9);
    int int32_10 = Convert.ToInt32(s10);
    int int32_11 = Convert.ToInt32(s11);
    int int32_12 = Convert.ToInt32(s12);
    int[] ia = new int[12]
    {
      int32_1,
      int32_2,
      int32_3,
      int32_4,
      int32_5,
      int32_6,
      int32_7,
      int32_8,
      int32_9,
      int32_10,
      int32_11,
      int32_12
    };
    this._FlashBingo = this.StartCoroutine(this.FlashBingo(ia));
  }

  /// <summary>
  /// Thirteen-cell flash, used for the H, I, M, Z, N, S and W toggles.
  /// </summary>
  private void CardWinAnimate13(
    string s1,
    string s2,
    string s3,
    string s4,
    string s5,
    string s6,
    string s7,
    string s8,
    string s9,
    string s10,
    string s11,
    string s12,
    string s13)
  {
    int int32_1 = Convert.ToInt32(s1);
    int int32_2 = Convert.ToInt32(s2);
    int int32_3 = Convert.ToInt32(s3);
    int int32_4 = Convert.ToInt32(s4);
    int int32_5 = Convert.ToInt32(s5);
    int int32_6 = Convert.ToInt32(s6);
    int int32_7 = Convert.ToInt32(s7);
    int int32_8 = Convert.ToInt32(s8);
    int int32_9 = Convert.ToInt32(s9);
    int int32_10 = Convert.ToInt32(s10);
    int int32_11 = Convert.ToInt32(s11);
    int int32_12 = Convert.ToInt32(s12);
    int int32_13 = Convert.ToInt32(s13);
    int[] ia = new int[13]
    {
      int32_1,
      int32_2,
      int32_3,
      int32_4,
      int32_5,
      int32_6,
      int32_7,
      int32_8,
      int32_9,
      int32_10,
      int32_11,
      int32_12,
      int32_13
    };
    this._FlashBingo = this.StartCoroutine(this.FlashBingo(ia));
  }

  /// <summary>
  /// Fourteen-cell flash, used for the R toggle.
  /// </summary>
  private void CardWinAnimate14(
    string s1,
    string s2,
    string s3,
    string s4,
    string s5,
    string s6,
    string s7,
    string s8,
    string s9,
    string s10,
    string s11,
    string s12,
    string s13,
    string s14)
  {
    int int32_1 = Convert.ToInt32(s1);
    int int32_2 = Convert.ToInt32(s2);
    int int32_3 = Convert.ToInt32(s3);
    int int32_4 = Convert.ToInt32(s4);
    int int32_5 = Convert.ToInt32(s5);
    int int32_6 = Convert.ToInt32(s6);
    int int32_7 = Convert.ToInt32(s7);
    int int32_8 = Convert.ToInt32(s8);
    int int32_9 = Convert.ToInt32(s9);
    int int32_10 = Convert.ToInt32(s10);
    int int32_11 = Convert.ToInt32(s11);
    int int32_12 = Convert.ToInt32(s12);
    int int32_13 = Convert.ToInt32(s13);
    int int32_14 = Convert.ToInt32(s14);
    int[] ia = new int[14]
    {
      int32_1,
      int32_2,
      int32_3,
      int32_4,
      int32_5,
      int32_6,
      int32_7,
      int32_8,
      int32_9,
      int32_10,
      int32_11,
      int32_12,
      int32_13,
      int32_14
    };
    this._FlashBingo = this.StartCoroutine(this.FlashBingo(ia));
  }

  /// <summary>
  /// Fifteen-cell flash, used for the G toggle.
  /// </summary>
  private void CardWinAnimate15(
    string s1,
    string s2,
    string s3,
    string s4,
    string s5,
    string s6,
    string s7,
    string s8,
    string s9,
    string s10,
    string s11,
    string s12,
    string s13,
    string s14,
    string s15)
  {
    int int32_1 = Convert.ToInt32(s1);
    int int32_2 = Convert.ToInt32(s2);
    int int32_3 = Convert.ToInt32(s3);
    int int32_4 = Convert.ToInt32(s4);
    int int32_5 = Convert.ToInt32(s5);
    int int32_6 = Convert.ToInt32(s6);
    int int32_7 = Convert.ToInt32(s7);
    int int32_8 = Convert.ToInt32(s8);
    int int32_9 = Convert.ToInt32(s9);
    int int32_10 = Convert.ToInt32(s10);
    int int32_11 = Convert.ToInt32(s11);
    int int32_12 = Convert.ToInt32(s12);
    int int32_13 = Convert.ToInt32(s13);
    int int32_14 = Convert.ToInt32(s14);
    int int32_15 = Convert.ToInt32(s15);
    int[] ia = new int[15]
    {
      int32_1,
      int32_2,
      int32_3,
      int32_4,
      int32_5,
      int32_6,
      int32_7,
      int32_8,
      int32_9,
      int32_10,
      int32_11,
      int32_12,
      int32_13,
      int32_14,
      int32_15
    };
    this._FlashBingo = this.StartCoroutine(this.FlashBingo(ia));
  }

  /// <summary>
  /// Sixteen-cell flash, used for the HugeBox, HashTag and HugeStamp toggles.
  /// </summary>
  private void CardWinAnimate16(
    string s1,
    string s2,
    string s3,
    string s4,
    string s5,
    string s6,
    string s7,
    string s8,
    string s9,
    string s10,
    string s11,
    string s12,
    string s13,
    string s14,
    string s15,
    string s16)
  {
    int int32_1 = Convert.ToInt32(s1);
    int int32_2 = Convert.ToInt32(s2);
    int int32_3 = Convert.ToInt32(s3);
    int int32_4 = Convert.ToInt32(s4);
    int int32_5 = Convert.ToInt32(s5);
    int int32_6 = Convert.ToInt32(s6);
    int int32_7 = Convert.ToInt32(s7);
    int int32_8 = Convert.ToInt32(s8);
    int int32_9 = Convert.ToInt32(s9);
    int int32_10 = Convert.ToInt32(s10);
    int int32_11 = Convert.ToInt32(s11);
    int int32_12 = Convert.ToInt32(s12);
    int int32_13 = Convert.ToInt32(s13);
    int int32_14 = Convert.ToInt32(s14);
    int int32_15 = Convert.ToInt32(s15);
    int int32_16 = Convert.ToInt32(s16);
    int[] ia = new int[16]
    {
      int32_1,
      int32_2,
      int32_3,
      int32_4,
      int32_5,
      int32_6,
      int32_7,
      int32_8,
      int32_9,
      int32_10,
      int32_11,
      int32_12,
      int32_13,
      int32_14,
      int32_15,
      int32_16
    };
    this._FlashBingo = this.StartCoroutine(this.FlashBingo(ia));
  }

  /// <summary>
  /// Flashes all 25 cells for a coverall win.
  /// </summary>
  private void CardWinAnimate25(
    string s1,
    string s2,
    string s3,
    string s4,
    string s5,
    string s6,
    string s7,
    string s8,
    string s9,
    string s10,
    string s11,
    string s12,
    string s13,
    string s14,
    string s15,
    string s16,
    string s17,
    string s18,
    string s19,
    string s20,
    string s21,
    string s22,
    string s23,
    string s24,
    string s25)
  {
    int int32_1 = Convert.ToInt32(s1);
    int int32_2 = Convert.ToInt32(s2);
    int int32_3 = Convert.ToInt32(s3);
    int int32_4 = Convert.ToInt32(s4);
    int int32_5 = Convert.ToInt32(s5);
    int int32_6 = Convert.ToInt32(s6);
    int int32_7 = Convert.ToInt32(s7);
    int int32_8 = Convert.ToInt32(s8);
    int int32_9 = Convert.ToInt32(s9);
    int int32_10 = Convert.ToInt32(s10);
    int int32_11 = Convert.ToInt32(s11);
    int int32_12 = Convert.ToInt32(s12);
    int int32_13 = Convert.ToInt32(s13);
    int int32_14 = Convert.ToInt32(s14);
    int int32_15 = Convert.ToInt32(s15);
    int int32_16 = Convert.ToInt32(s16);
    int int32_17 = Convert.ToInt32(s17);
    int int32_18 = Convert.ToInt32(s18);
    int int32_19 = Convert.ToInt32(s19);
    int int32_20 = Convert.ToInt32(s20);
    int int32_21 = Convert.ToInt32(s21);
    int int32_22 = Convert.ToInt32(s22);
    int int32_23 = Convert.ToInt32(s23);
    int int32_24 = Convert.ToInt32(s24);
    int int32_25 = Convert.ToInt32(s25);
    int[] ia = new int[25]
    {
      int32_1,
      int32_2,
      int32_3,
      int32_4,
      int32_5,
      int32_6,
      int32_7,
      int32_8,
      int32_9,
      int32_10,
      int32_11,
      int32_12,
      int32_13,
      int32_14,
      int32_15,
      int32_16,
      int32_17,
      int32_18,
      int32_19,
      int32_20,
      int32_21,
      int32_22,
      int32_23,
      int32_24,
      int32_25
    };
    this._FlashBingo = this.StartCoroutine(this.FlashBingo(ia));
  }

  /// <summary>
  /// A green result first records the card as a winner, reading its number from CardNumberInput.
  /// The pattern then flashes 4 times, 0.5 s white and 0.5 s in the flash colour, on realtime, so
  /// it takes about 4 seconds even while paused. The cells stay in the flash colour afterwards.
  /// </summary>
  private IEnumerator FlashBingo(int[] ia)
  {
    if (this.FlashColor == Color.green)
    {
      if (this.PreviousWinNerfTgl.isOn)
      {
        this.NewPreviousWinner.Add(int.Parse(this.CardNumberInput.text));
        // Saved as a "/"-joined string, for example "12/40", which GetUserSettings splits back
        // into numbers.
        PlayerPrefs.SetString("PreviousWinner", string.Join("/", this.NewPreviousWinner));
      }
      if (this.AllWinNerfTgl.isOn)
      {
        this.AllWinners.Add(int.Parse(this.CardNumberInput.text));
        PlayerPrefs.SetString("AllWinners", string.Join("/", this.AllWinners));
      }
    }
    int i = 0;
    while (i < 4)
    {
      foreach (int box in ia)
      {
        this.BoxesColor[box].GetComponent<Image>().color = Color.white;
        this.Screen2BoxesColor[box].GetComponent<Image>().color = Color.white;
      }
      yield return new WaitForSecondsRealtime(0.5f);
      foreach (int box in ia)
      {
        this.BoxesColor[box].GetComponent<Image>().color = this.FlashColor;
        this.Screen2BoxesColor[box].GetComponent<Image>().color = this.FlashColor;
      }
      yield return new WaitForSecondsRealtime(0.5f);
      ++i;
    }
  }

  /// <summary>
  /// Persists the playlist order (file names, "/"-separated), and the song lookup and ad order (full
  /// paths, which hold "/", so "|"-separated).
  /// </summary>
  private void SaveState()
  {
    PlayerPrefs.SetString("mingo_adPaths", string.Join("/", this.adPaths));
    PlayerPrefs.SetString("mingo_adPaths2b", string.Join("|", this.adPaths2b));
    PlayerPrefs.SetString("mingo_finalDirectory", this.finalDirectory);
    PlayerPrefs.SetString("mingo_imagePaths", string.Join("|", this.imagePaths ?? new string[0]));
  }

  /// <summary>
  /// Saves the index of the current song and the tracks played so far, including the current one.
  /// </summary>
  private void SaveStatePosition(int _i)
  {
    PlayerPrefs.SetInt("mingo_loopCount", _i);
    PlayerPrefs.SetString("mingo_played", string.Join("/", this.played));
  }

  /// <summary>
  /// Saves one setting, chosen by key: "1" clip length, "2" delay, "3" logo interval, "4" and "5"
  /// the two card ranges, "6" reveal delay, "7" and "8" the two percents. Any other key saves
  /// nothing.
  /// </summary>
  private void SaveUserSettings(string key)
  {
    if (!(key == "1"))
    {
      if (!(key == "2"))
      {
        if (!(key == "3"))
        {
          if (!(key == "4"))
          {
            if (!(key == "5"))
            {
              if (!(key == "6"))
              {
                if (!(key == "7"))
                {
                  if (!(key == "8"))
                    return;
                  PlayerPrefs.SetInt("AllNerfPercent", this.AllPercentReduction);
                }
                else
                  PlayerPrefs.SetInt("PreviousNerfPercent", this.PreviousPercentReduction);
              }
              else
                PlayerPrefs.SetFloat("revealDelay", this.revealDelayLength);
            }
            else
            {
              // int.Parse is safe here only because SubmitInput5 calls this after both fields have
              // been parsed.
              PlayerPrefs.SetInt("mingo_card2From", int.Parse(this.CardsFrom2.text));
              PlayerPrefs.SetInt("mingo_card2To", int.Parse(this.CardsTo2.text));
            }
          }
          else
          {
            PlayerPrefs.SetInt("mingo_card1From", int.Parse(this.CardsFrom1.text));
            PlayerPrefs.SetInt("mingo_card1To", int.Parse(this.CardsTo1.text));
          }
        }
        else
          PlayerPrefs.SetFloat("mingo_logoLength", this.logoLength);
      }
      else
        PlayerPrefs.SetFloat("mingo_delayLength", this.delayLength);
    }
    else
      PlayerPrefs.SetFloat("mingo_clipLength", this.clipLength);
  }

  /// <summary>
  /// Restores a saved game: play order, lookup paths, ads, played tracks and position. It redraws
  /// the list with finished songs greyed and shows Start; Loop then resumes at the saved index.
  /// </summary>
  public void RecoverSave()
  {
    this.adPaths = PlayerPrefs.GetString("mingo_adPaths").Split('/');
    this.adPaths2b = PlayerPrefs.GetString("mingo_adPaths2b").Split('|');
    this.imagePaths = PlayerPrefs.GetString("mingo_imagePaths").Split('|');
    // Merges the saved tracks into played without duplicates.
    foreach (string entry in PlayerPrefs.GetString("mingo_played").Split('/'))
    {
      uint track = Convert.ToUInt32(entry);
      if (!this.played.Contains(track))
        this.played.Add(track);
    }
    this.finalDirectory = PlayerPrefs.GetString("mingo_finalDirectory");
    this.loopCount = PlayerPrefs.GetInt("mingo_loopCount");
    this.fromSave = true;
    // The dropdowns only display the saved choices; the playlist itself comes from the restored
    // adPaths and finalDirectory.
    this.myDropDown.SetValueWithoutNotify(PlayerPrefs.GetInt("mingo_myDropDownValue"));
    this.myAdDropDown.SetValueWithoutNotify(PlayerPrefs.GetInt("mingo_myAdDropDownValue"));
    // Print rereads every tag from finalDirectory, so the saved folder must still hold the files.
    this.Print();
    for (int index = 0; index < this.loopCount; ++index)
      this.TextLineHolder.Find((index + 1).ToString()).GetComponent<TextMeshProUGUI>().color = new Color32(20, 20, 20, byte.MaxValue);
    int winSong1 = PlayerPrefs.GetInt("WinSongCount1");
    int winSong2 = PlayerPrefs.GetInt("WinSongCount2");
    // The non-reducer path saves 0, so a 0 leaves the indicator unchanged.
    if (winSong1 != 0)
      this.WinningSongIndicator.text = winSong1.ToString() + ", " + winSong2.ToString();
    this.SaveStateButton.SetActive(false);
    this.StartBtn.gameObject.SetActive(true);
  }

  /// <summary>
  /// Restores all saved settings into the controls and fields. Toggles are restored first so their
  /// handlers can configure panels. Numbers, ranges, colours and images come next, and the final
  /// calls apply them.
  /// </summary>
  private void GetUserSettings()
  {
    foreach (Toggle bingoPatternToggle in this.BingoPatternToggles)
    {
      // SetIsOnWithoutNotify keeps ToggleListener2 from switching coverall off while patterns
      // load.
      if (PlayerPrefs.GetString(bingoPatternToggle.name) == "on")
        bingoPatternToggle.SetIsOnWithoutNotify(true);
      else
        bingoPatternToggle.SetIsOnWithoutNotify(false);
    }
    bool titleModeApplied = false;
    bool backgroundModeApplied = false;
    foreach (Toggle nonBingoToggle in this.NonBingoToggles)
    {
      // Set through isOn so that the toggles' change handlers run as well.
      if (PlayerPrefs.GetString(nonBingoToggle.name) == "on")
        nonBingoToggle.isOn = true;
      else
        nonBingoToggle.isOn = false;
      // Applies only the first title mode found on, in NonBingoToggles order.
      if ((nonBingoToggle.name == "JustTitleTgl" || nonBingoToggle.name == "ArtistTitleTgl" || nonBingoToggle.name == "FullFileNameTgl") && !titleModeApplied && nonBingoToggle.isOn)
      {
        this.ToggleListener3(nonBingoToggle);
        titleModeApplied = true;
      }
      if ((nonBingoToggle.name == "StaticBGTgl" || nonBingoToggle.name == "TiledBGTgl" || nonBingoToggle.name == "GradientBGTgl") && !backgroundModeApplied && nonBingoToggle.isOn)
      {
        this.ToggleListener3BG(nonBingoToggle);
        backgroundModeApplied = true;
      }
      // Called for both states so the flags and percent inputs match, and an off toggle clears its
      // winner list.
      if (nonBingoToggle.name == "LastWinnerNerfTgl" || nonBingoToggle.name == "AllWinnerNerfTgl")
        this.ToggleListener6(nonBingoToggle);
    }
    if (PlayerPrefs.GetString("CoverAllTgl") == "on")
      this.CoverallToggle.isOn = true;
    else
      this.CoverallToggle.isOn = false;
    // A missing key reads as 0, so on first launch the clip, delay and interval are 0 until
    // edited.
    this.clipLength = PlayerPrefs.GetFloat("mingo_clipLength");
    this.clipLengthInput.text = this.clipLength.ToString();
    this.delayLength = PlayerPrefs.GetFloat("mingo_delayLength");
    this.delayInput.text = this.delayLength.ToString();
    this.logoLength = PlayerPrefs.GetFloat("mingo_logoLength");
    this.logoIntervalInput.text = this.logoLength.ToString();
    if (PlayerPrefs.HasKey("mingo_card1From"))
      this.CardsFrom1.text = PlayerPrefs.GetInt("mingo_card1From").ToString();
    if (PlayerPrefs.HasKey("mingo_card1To"))
      this.CardsTo1.text = PlayerPrefs.GetInt("mingo_card1To").ToString();
    if (PlayerPrefs.HasKey("mingo_card2From"))
      this.CardsFrom2.text = PlayerPrefs.GetInt("mingo_card2From").ToString();
    if (PlayerPrefs.HasKey("mingo_card2To"))
      this.CardsTo2.text = PlayerPrefs.GetInt("mingo_card2To").ToString();
    if (PlayerPrefs.HasKey("ExcludeCardList"))
    {
      // Reads the comma-joined list saved by SubmitInput6, for example "3,7".
      foreach (string entry in PlayerPrefs.GetString("ExcludeCardList").Split(','))
        this.CardsToExclude.Add(int.Parse(entry));
      foreach (int excludedCard in this.CardsToExclude)
      {
        GameObject excludeLine = UnityEngine.Object.Instantiate<GameObject>(this.ExcludeLinePrefab, this.ExcludeCardList);
        string text = excludedCard.ToString();
        excludeLine.name = text;
        excludeLine.GetComponent<TextMeshProUGUI>().text = text;
      }
    }
    Color color;
    // Colours are stored as hex without "#"; a missing or unparsable value keeps the swatch's
    // current colour.
    if (PlayerPrefs.HasKey("justTitleTextColor") && ColorUtility.TryParseHtmlString("#" + PlayerPrefs.GetString("justTitleTextColor"), out color))
      this.JustTitleColorExample.color = color;
    Color inputColor1;
    if (PlayerPrefs.HasKey("artistTextColor") && ColorUtility.TryParseHtmlString("#" + PlayerPrefs.GetString("artistTextColor"), out inputColor1))
      this.ArtistTextColorExample.color = inputColor1;
    Color inputColor2;
    if (PlayerPrefs.HasKey("titleTextColor") && ColorUtility.TryParseHtmlString("#" + PlayerPrefs.GetString("titleTextColor"), out inputColor2))
      this.TitleTextColorExample.color = inputColor2;
    Color inputColor3;
    if (PlayerPrefs.HasKey("fullTextColor") && ColorUtility.TryParseHtmlString("#" + PlayerPrefs.GetString("fullTextColor"), out inputColor3))
      this.FullColorExample.color = inputColor3;
    Color inputColor4;
    if (PlayerPrefs.HasKey("textOutlineColor") && ColorUtility.TryParseHtmlString("#" + PlayerPrefs.GetString("textOutlineColor"), out inputColor4))
      this.TextOutlineColorExample.color = inputColor4;
    if (PlayerPrefs.HasKey("revealDelay"))
    {
      this.revealDelayLength = PlayerPrefs.GetFloat("revealDelay");
      this.RevealDelayInput.text = this.revealDelayLength.ToString();
    }
    if (PlayerPrefs.HasKey("BingoBGAnimationDensity"))
      this.BGAnimationDensitySlider.value = PlayerPrefs.GetFloat("BingoBGAnimationDensity");
    if (PlayerPrefs.HasKey("BingoBGVerticalSpeed"))
      this.BGAnimationYSpeedSlider.value = PlayerPrefs.GetFloat("BingoBGVerticalSpeed");
    if (PlayerPrefs.HasKey("BingoBGHorizontalSpeed"))
      this.BGAnimationXSpeedSlider.value = PlayerPrefs.GetFloat("BingoBGHorizontalSpeed");
    if (PlayerPrefs.HasKey("BGImageLocation"))
    {
      // The default image takes priority when "DefaultTgl" is "on". A first load without that key
      // uses the saved image and records "off".
      if (PlayerPrefs.HasKey("DefaultTgl"))
      {
        if (PlayerPrefs.GetString("DefaultTgl") == "on")
          this.LoadDefaultBGImage();
        else
          this.LoadBGImg(new string[1]
          {
            PlayerPrefs.GetString("BGImageLocation")
          });
      }
      else
      {
        this.LoadBGImg(new string[1]
        {
          PlayerPrefs.GetString("BGImageLocation")
        });
        PlayerPrefs.SetString("DefaultTgl", "off");
      }
    }
    if (PlayerPrefs.HasKey("TiledBGImageLocation"))
      this.LoadTiledBGImg(new string[1]
      {
        PlayerPrefs.GetString("TiledBGImageLocation")
      });
    if (PlayerPrefs.HasKey("BingoTiledSliderX"))
      this.XScrollSpeed.value = PlayerPrefs.GetFloat("BingoTiledSliderX");
    if (PlayerPrefs.HasKey("BingoTiledSliderY"))
      this.YScrollSpeed.value = PlayerPrefs.GetFloat("BingoTiledSliderY");
    if (PlayerPrefs.HasKey("PreviousNerfPercent"))
    {
      this.PreviousPercentReduction = PlayerPrefs.GetInt("PreviousNerfPercent");
      this.PreviousPercentReductionText.text = this.PreviousPercentReduction.ToString();
    }
    if (PlayerPrefs.HasKey("AllNerfPercent"))
    {
      this.AllPercentReduction = PlayerPrefs.GetInt("AllNerfPercent");
      this.AllPercentReductionText.text = this.AllPercentReduction.ToString();
    }
    // An empty saved string means no winners; splitting "" would fail in int.Parse, so it is
    // skipped.
    if (PlayerPrefs.HasKey("PreviousWinner") && PlayerPrefs.GetString("PreviousWinner") != "")
      this.PreviousWinner = PlayerPrefs.GetString("PreviousWinner").Split('/').Select<string, int>(new Func<string, int>(int.Parse)).ToList<int>();
    if (PlayerPrefs.HasKey("AllWinners") && PlayerPrefs.GetString("AllWinners") != "")
      this.AllWinners = PlayerPrefs.GetString("AllWinners").Split('/').Select<string, int>(new Func<string, int>(int.Parse)).ToList<int>();
    // Startup is still true here, so the sliders are applied but not saved back.
    this.UpdateGradientValues();
    // Validates the restored range text and sets Range1Ready and Range2Ready, which the filter
    // needs.
    this.SubmitInput4();
    this.SubmitInput5();
    this.SetTextOutlineColor();
  }

  /// <summary>
  /// Ends the game for a winner: stops Loop and every other coroutine, stops the clip and starts
  /// the celebration.
  /// </summary>
  public void OnBingo()
  {
    this.StopAllCoroutines();
    this.clipPlayer.Stop();
    if (this.remoteConnected)
      this.Send("50", "1");
    this.StartCoroutine(this.Bingo());
  }

  /// <summary>
  /// Hides the game visuals, plays the win sound and fireworks for 12 seconds, waits 2 more, then
  /// restores the logos and backgrounds.
  /// </summary>
  private IEnumerator Bingo()
  {
    this.BingoPlaying = true;
    this.BingoSound.volume = 1f;
    // The previous-winner list becomes exactly the cards confirmed green in this game.
    if (this.SavePreviousWinner)
      this.PreviousWinner = new List<int>(this.NewPreviousWinner);
    this.CardNumberInput.text = "";
    this.IsPlaying = false;
    this.NowPlayingText.enabled = false;
    this.miniNowPlayingText.enabled = false;
    this.MainMenuButton.SetActive(false);
    this.ResumeBtn.gameObject.SetActive(false);
    this.PauseBtn.gameObject.SetActive(false);
    this.BingoBtn.gameObject.SetActive(false);
    this.CardCheckerButtons.SetActive(false);
    this.SubmitCardBtn.gameObject.SetActive(false);
    this.miniCardToCheckImage.SetActive(false);
    this.screenTwoAdImage.color = this.black;
    if (this.DefaultBGOption)
      this.SolidBGImage.color = this.black;
    this.Screen2CardToCheckImage.SetActive(false);
    // A short realtime wait, so the black colours set above are applied for one frame before the
    // backgrounds hide.
    yield return new WaitForSecondsRealtime(0.01f);
    this.Screen2Backgrounds.SetActive(false);
    this.screenTwoAdImage.gameObject.SetActive(false);
    this.miniAdImage.color = this.blank;
    this.Logos.SetActive(false);
    this.MiniLogos.SetActive(false);
    // The 12-second and 2-second waits below run on scaled time and would never end at timeScale
    // 0.
    if (Time.timeScale == 0f)
      Time.timeScale = 1f;
    this.BingoSound.Play();
    this.fireworks2.Play();
    this.fireworks3.Play();
    this.fireworks4.Play();
    this.fireworks1.Play();
    yield return new WaitForSeconds(12f);
    this.BingoSound.Stop();
    this.fireworks1.Stop();
    this.fireworks2.Stop();
    this.fireworks3.Stop();
    this.fireworks4.Stop();
    yield return new WaitForSeconds(2f);
    this.Logos.SetActive(true);
    this.MiniLogos.SetActive(true);
    this.Screen2Backgrounds.SetActive(true);
    this.MainMenuButton.SetActive(true);
    this.BingoPlaying = false;
    this.errorText.text = "";
    if (this.DefaultBGOption)
      this.SolidBGImage.color = this.full;
  }

  /// <summary>
  /// Sends the playlist folder names, then the ad folder names, each joined with "~". The two
  /// messages are 0.5 seconds apart in realtime.
  /// </summary>
  private IEnumerator SendRemoteInitData()
  {
    string message = string.Join("~", this.directories);
    this.Send("32", message);
    yield return new WaitForSecondsRealtime(0.5f);
    string message2 = string.Join("~", this.adDirectories);
    this.Send("34", message2);
  }

  /// <summary>
  /// Handles a remote message of the form "code|payload". Most codes press a button through its
  /// onClick, so they follow the same path as a local click. The two dropdown codes set fromRemote
  /// first so the change is not echoed.
  /// </summary>
  public void OnData(string msg)
  {
    string[] markedCells = msg.Split('|');
    switch (markedCells[0])
    {
      case "31":
        this.remoteConnected = true;
        this.StartCoroutine(this.SendRemoteInitData());
        break;
      case "33":
        this.fromRemote = true;
        // Assigning value raises the dropdown's change event.
        this.myDropDown.value = int.Parse(markedCells[1]);
        this.myDropDown.RefreshShownValue();
        break;
      case "35":
        this.fromRemote = true;
        this.myAdDropDown.value = int.Parse(markedCells[1]);
        this.myAdDropDown.RefreshShownValue();
        break;
      case "41":
        this.StartBtn.onClick.Invoke();
        break;
      case "43":
        this.PauseBtn.onClick.Invoke();
        break;
      case "45":
        this.ResumeBtn.onClick.Invoke();
        break;
      case "51":
        this.CheckCardBtn.onClick.Invoke();
        break;
      case "53":
        // Only the first payload field is used.
        this.CardNumberInput.text = markedCells[1];
        break;
      case "55":
        this.SubmitCardBtn.onClick.Invoke();
        break;
      case "57":
        this.BingoBtn.onClick.Invoke();
        break;
      case "59":
        this.ReloadListBtn.onClick.Invoke();
        break;
    }
  }

  /// <summary>
  /// Joins the code and payload with "|", the separator OnData splits on.
  /// </summary>
  public void Send(string msgType, string msg)
  {
    string str = string.Join("|", msgType, msg);
    this.message.SendBroadcastMessage(str);
  }

  public void RemoteToggle(bool IsOn) => this.remoteOn = IsOn;

  /// <summary>
  /// Shows an error for 4 seconds and sends it to a connected remote. A newer error cancels the
  /// older timer, so it gets the full 4 seconds.
  /// </summary>
  private void Error(string message)
  {
    if (this.remoteConnected)
      this.Send("98", message);
    if (this._ClearError != null)
    {
      this.StopCoroutine(this._ClearError);
      this.errorText.text = "";
    }
    this.errorText.text = message;
    this._ClearError = this.StartCoroutine(this.ClearError());
  }

  /// <summary>
  /// Uses a realtime wait, so errors clear even while game time is frozen.
  /// </summary>
  private IEnumerator ClearError()
  {
    yield return new WaitForSecondsRealtime(4f);
    this.errorText.text = "";
  }
}
