/*
 * Runs a timed puzzle round on a 5 by 5 board of white and black panels ringed by gray outer
 * panels. Start loads patterns, builds a random board and counts down into Main mode, where Update
 * turns mouse drags into a path through side-adjacent panels. Releasing over two or more panels
 * starts ClearPanels, which flips the path, clears full single-color rows and columns, scores them
 * and slides in a new board. At time-up input stops and saving waits for any running clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ゲーム全体のモードを管理する
/// </summary>
public class GameMgr : MonoBehaviour
{
    //ゲーム全体のモード定数
    private enum gMode
    {
        /// <summary>
        /// Init ignores input until the countdown sets Main; Finish, set when time runs out,
        /// ignores it too.
        /// </summary>
        Init,
        Main,
        Finish
    }

    //定数
    private const float BOARD_X = 1f, BOARD_Y = 1;
    /// <summary>
    /// Cell (x, y) sits at world position (BOARD_X + x, BOARD_Y + y), so cells are one unit apart;
    /// the border ring uses x or y of -1 and 5.
    /// </summary>
    private const int BOARD_WIDTH = 5, BOARD_HEIGHT = 5;

    //フィールド
    [SerializeField]
    private GameObject panelPrefab;
    //パネルパターン
    private List<char[,]> panelPattern = new List<char[,]>();

    private gMode Mode;
    private bool isDrag;
    /// <summary>
    /// Set for the whole ClearPanels run; it blocks new drags, a second clear and Restart.
    /// </summary>
    private bool isClearing;

    /// <summary>
    /// Panel where the drag began; null means no drag is in progress.
    /// </summary>
    private Panel firstPanel;
    private Panel lastPanel;
    /// <summary>
    /// Panels on the current path in touch order; OnDragStart replaces the list and ClearPanels
    /// empties it.
    /// </summary>
    private List<Panel> touchedList = new List<Panel>();
    private int timeLimit = 120;
    private int score;
    public int hiScore;

    //Text
    [SerializeField]
    private Text timeText;
    [SerializeField]
    private Text scoreText;
    [SerializeField]
    private Text hiScoreText;
    [SerializeField]
    private Text commonText;
    [SerializeField]
    private Text timeUpText;
    [SerializeField]
    private GameObject restartButton;
    [SerializeField]
    private GameObject quitButton;

    // ゲームマネージャー
    public static GameMgr singleton = null;

    // ゲームマネージャーが既に存在しているか
    private void Awake()
    {
        if(singleton == null)
        {
            // 初めのみここに入る
            singleton = this;
        }
        else if(singleton != this)
        {
            // これ以降に生成された場合は消滅する
            Destroy(gameObject);
        }
        // 破棄されないように
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        // The order matters: Panel.Manager must exist and the patterns must be loaded before
        // CreatePuzzleBoard uses them.
        SaveMgr.Load();
        hiScoreText.text = hiScore.ToString();
        Panel.Manager = new TokenMgr<Panel>(panelPrefab, 64);
        // BGMを流す。
        Sound.PlayBGM("tw065");
        commonText.gameObject.SetActive(false);
        timeUpText.gameObject.SetActive(false);
        restartButton.SetActive(false);
        quitButton.SetActive(false);
        //パネルパターンのデータを読み込み
        LoadPatternData();
        //初期化処理
        InitGame();
        //パズルボードを作成
        CreatePuzzleBoard();
        //カウントダウン開始
        StartCoroutine(CountDown(3));
    }

    void InitGame()
    {
        Mode = gMode.Init;
        commonText.gameObject.SetActive(false);
        timeUpText.gameObject.SetActive(false);
        timeLimit = 120;
        // With timeLimit 120 this gives 02 and 00, shown as 02:00; 75 seconds would show as 01:15.
        string tm = (timeLimit / 60).ToString("00");
        string ts = (timeLimit % 60).ToString("00");
        timeText.text = tm + ":" + ts;
        score = 0;
        scoreText.text = "0";
    }

    /// <summary>
    /// The pattern file is read as blocks of five lines of at least five characters each, one block
    /// per board; each character becomes pattern[column, row].
    /// </summary>
    void LoadPatternData()
    {
        //Resources配下にあるtxtファイルパス
        TextAsset textAsset = Resources.Load<TextAsset>("Data/puzzle");
        if(textAsset == null)
        {
            Debug.LogError("パネル生成のパターンデータが見つかりません");
            return;
        }
        //配列に区切る
        var splitChar = new string[] { "\r\n", "\r", "\n" };
        string[] patLines = textAsset.text.Split(splitChar, System.StringSplitOptions.RemoveEmptyEntries);
        for(int i = 0; i < patLines.Length; i ++)
        {
            //もしデータがないなら飛ばす
            string line = patLines[i];
            // Lines starting with // or # are skipped only where a block would start; inside a
            // block every line is taken as board data.
            if(string.IsNullOrEmpty(line) || line.StartsWith("//") || line.StartsWith("#"))
            {
                continue;
            }
            //新しい配列
            char[,] pattern = new char[BOARD_WIDTH, BOARD_HEIGHT];
            Debug.Log(line);
            //一行の配列を数え、二次配列に格納する
            for (int j = 0; j < BOARD_WIDTH; j ++)
            {
                pattern[j, 0] = line[j];
            }
            //次の行を数えていく
            for (int y = 1; y < BOARD_HEIGHT; y ++)
            {
                //パターンを一つ一つ区切って格納
                i ++;
                // The outer loop's i is advanced here, so after a block the next iteration begins
                // at the line after its fifth row.
                line = patLines[i];
                Debug.Log(line);
                for (int x = 0; x < BOARD_WIDTH; x ++)
                {
                    pattern[x, y] = line[x];
                }
            }
            //パターン情報を格納
            panelPattern.Add(pattern);
        }
        //リソースの解放
        Resources.UnloadAsset(textAsset);
    }

    /// <summary>
    /// Builds a 7 by 7 grid for x and y from -1 to 5: the 24 border cells are Outer and the inner
    /// 25 come from one random pattern. py raises the whole board, which ClearPanels uses to build
    /// the next board six units higher.
    /// </summary>
    void CreatePuzzleBoard(float py = 0)
    {
        Panel.Manager.RemoveAll();
        // Random.Range with int arguments excludes the upper bound, so rnd is an index into
        // panelPattern.
        int rnd = Random.Range(0, panelPattern.Count);
        bool reverseState = false;
        // A coin flip swaps colors, so each pattern can appear in either color scheme.
        if(Random.Range(0, 2) == 0)
        {
            reverseState = true;
        }
        
        for(int x = -1; x < BOARD_WIDTH + 1; x ++)
        {
            for(int y = -1; y < BOARD_HEIGHT + 1; y ++)
            {
                if(x == -1 || x == BOARD_WIDTH || y == -1 || y == BOARD_HEIGHT)
                {
                    Panel.Create(Panel.pState.Outer, BOARD_X + x, BOARD_Y + y + py);
                    continue;
                }
                // □ becomes White and ■ Black, swapped when reverseState is set; any other
                // character places no panel.
                switch (panelPattern[rnd][x, y])
                {
                    case '□':
                        if(reverseState)
                        {
                            Panel.Create(Panel.pState.Black, BOARD_X + x, BOARD_Y + y + py);
                        }
                        else
                        {
                            Panel.Create(Panel.pState.White, BOARD_X + x, BOARD_Y + y + py);
                        }
                        break;
                    case '■':
                        if(reverseState)
                        {
                            Panel.Create(Panel.pState.White, BOARD_X + x, BOARD_Y + y + py);
                        }
                        else
                        {
                            Panel.Create(Panel.pState.Black, BOARD_X + x, BOARD_Y + y + py);
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Shows countTime down to 1 for a second each, then Start! for one more second before the
    /// timer begins; with 3 this takes four seconds.
    /// </summary>
    IEnumerator CountDown(int countTime)
    {
        int count = countTime;
        commonText.gameObject.SetActive(true);
        while (count > 0)
        {
            commonText.text = count.ToString();
            count --;
            yield return new WaitForSeconds(1f);
        }
        commonText.text = "Start!";
        // Main is set as Start! appears, so dragging already works during that last second.
        Mode = gMode.Main;
        yield return new WaitForSeconds(1f);
        commonText.gameObject.SetActive(false);
        StartCoroutine(StartTimer());
    }

    // カウントダウン開始
    IEnumerator StartTimer()
    {
        // The loop also runs for 0, so 00:00 stays on screen for a full second; from 120 it waits
        // 121 times before time-up.
        while (timeLimit >= 0)
        {
            string tm = (timeLimit / 60).ToString("00");
            string ts = (timeLimit % 60).ToString("00");
            timeText.text = tm + ":" + ts;
            //1秒待つ
            yield return new WaitForSeconds(1f);
            //1秒経過
            timeLimit --;
        }
        //ドラッグを無理やり終わらせる
        OnDragEnd();
        // By now OnDragEnd has resolved any path held at time-up, which may start a final clear;
        // Finish then stops Update from reading input.
        timeUpText.gameObject.SetActive(true);
        restartButton.SetActive(true);
        quitButton.SetActive(true);
        Mode = gMode.Finish;
        //クリア中ならスコアが入るまで待つ
        while (isClearing)
        {
            yield return null;
        }
        // Saving waits for that clear so its score and hiScore updates are done first.
        SaveMgr.Save();
    }

    // Update is called once per frame
    void Update()
    {
        // Only Main mode reads the mouse, and not while a clear runs; a press starts a drag, a
        // release ends it, and otherwise the drag follows the cursor.
        switch (Mode)
        {
            case gMode.Init:
                break;
            case gMode.Main:
                if(isClearing)
                {
                    break;
                }
                //ドラッグ開始
                if (firstPanel == null && Input.GetMouseButtonDown(0))
                {
                    OnDragStart();
                }
                //ドラッグ終了
                else if (firstPanel != null && Input.GetMouseButtonUp(0))
                {
                    OnDragEnd();
                }
                else if (firstPanel != null && isDrag)
                {
                    OnDragging();
                }
                break;
            case gMode.Finish:
                // なにもしない
                break;
            // 何もしない
            default:
                break;
        }
    }

    //このクリックを開始
    void OnDragStart()
    {
        Panel getPanel = Util.GetMouseOnObject<Panel>("Panel");
        if (getPanel != null)
        {
            isDrag = true;
            firstPanel = getPanel;
            lastPanel = getPanel;
            touchedList = new List<Panel>();
            AddTouchList(getPanel);
        }
    }

    //繋がったパネルリストに足す。
    void AddTouchList(Panel panel)
    {
        // Every segment already on the path is widened evenly and lastPanel then draws a tapered
        // one to the new panel. On the first call lastPanel is the panel itself, so that segment
        // is a short stub at its own position.
        foreach (var p in touchedList)
        {
            //線を太くする
            p.LineGrow();
        }
        //線を描画
        lastPanel.DrawLine(panel.transform.position);
        lastPanel = panel;
        panel.SetColor(0.5f, 0.5f, 0.5f, 1f);
        touchedList.Add(panel);
        Sound.PlaySE("cursor18");
    }

    //繋がったリストを消す
    void RemoveTouchList()
    {
        //最新のパネルを一つ消す
        touchedList.Remove(lastPanel);
        //色を戻す
        lastPanel.SetColor(1f, 1f, 1f, 1f);
        //最新のパネルを一つ前のやつに戻す
        lastPanel = touchedList[touchedList.Count - 1];
        //線を削除
        lastPanel.ClearLine();
        // After stepping back, the new tail's outgoing line is gone; the panel before it redraws
        // its segment into the tail, or, if the tail is the first panel, it redraws its own stub.
        if (lastPanel != firstPanel)
        {
            touchedList[touchedList.Count - 2].DrawLine(lastPanel.transform.position);
        }
        else
        {
            firstPanel.DrawLine(lastPanel.transform.position);
        }
        Sound.PlaySE("cursor01");
    }

    //ドラッグ途中
    void OnDragging()
    {
        // Hovering the panel just before the tail steps the path back one; hovering a new adjacent
        // panel extends it.
        Panel getPanel = Util.GetMouseOnObject<Panel>("Panel");
        if (getPanel != null && getPanel != lastPanel)
        {
            //もうすでに登録されているリストから判定
            float dist = Vector2.Distance(getPanel.transform.position, lastPanel.transform.position);
            // Panels are one unit apart, so side neighbors are at 1 and diagonal ones at about
            // 1.41; the 1.2 limit accepts only side neighbors.
            if (dist <= 1.2f)
            {
                //2つ目以上登録されていたら
                if(touchedList.Count > 1)
                {
                    //最後に登録されていたパネルなら消去
                    if(getPanel == touchedList[touchedList.Count - 2])
                    {
                        RemoveTouchList();
                        return;
                    }
                    else
                    {
                        // A panel already on the path is not added again, so the path never
                        // crosses itself.
                        if(!touchedList.Contains(getPanel))
                        {
                            AddTouchList(getPanel);
                        }
                    }
                }
                //パネルリストに登録されていないなら加算
                else
                {
                    if (getPanel != lastPanel)
                    {
                        AddTouchList(getPanel);
                    }
                }
            }
        }
    }

    //ドラッグ終了
    void OnDragEnd()
    {
        // A path of two or more panels is cleared; a single panel only gets its color and stub
        // reset. Either way the drag state ends here.
        if (touchedList.Count > 1 && !isClearing)
        {
            //カウントが１以上ならコルーチンをクリア
            StartCoroutine(ClearPanels());
        }
        //消さないなら一回しか引いてないためリセットする
        else if (firstPanel != null)
        {
            firstPanel.SetColor(1, 1, 1, 1);
            firstPanel.ClearLine();
        }
        firstPanel = null;
        isDrag = false;
    }

    //盤面クリア
    IEnumerator ClearPanels()
    {
        //連続クリア防止
        isClearing = true;
        //色を戻す
        foreach (Panel panel in touchedList)
        {
            panel.SetColor(1, 1, 1, 1);
            panel.ClearLine();
        }
        //カタカタするマン
        for (int i = 0; i < 9; i ++)
        {
            // Nine 10-degree steps turn each non-Outer panel 90 degrees about Y, so it is edge-on
            // when its color changes below.
            foreach(var panel in touchedList)
            {
                if(panel.State != Panel.pState.Outer)
                {
                    panel.transform.Rotate(new Vector3(0, 10, 0));
                }
            }
            yield return new WaitForSeconds(0.01f);
        }
        //オセロめくる
        foreach (Panel panel in touchedList)
        {
            //もし白色なら黒パネルに
            if(panel.State == Panel.pState.White)
            {
                panel.ChangePanel(Panel.pState.Black);
            }
            //もし黒色なら白パネルに
            else if(panel.State == Panel.pState.Black)
            {
                panel.ChangePanel(Panel.pState.White);
            }
        }

        for (int i = 0; i < 9; i ++)
        {
            foreach(var panel in touchedList)
            {
                if (panel.State != Panel.pState.Outer)
                {
                    panel.transform.Rotate(new Vector3(0, -10, 0));
                }
            }
            yield return new WaitForSeconds(0.01f);
        }

        //列を消せるか確認用
        List<Panel> clearList = new List<Panel>();

        //消せるか確認、レイヤーマスク用意
        int layerMask = 1 << LayerMask.NameToLayer("Panel");

        // Each inner row is linecast from column 0 to column 4 on the Panel layer; it is full when
        // five hits, counting hit[0], share hit[0]'s state.
        for(var y = 0; y < BOARD_HEIGHT; y ++)
        {
            //始点終点
            Vector2 start = new Vector2(BOARD_X, BOARD_Y + y);
            Vector2 end = new Vector2(BOARD_X + BOARD_WIDTH - 1, BOARD_Y + y);
            //横列探索
            RaycastHit2D[] hit = Physics2D.LinecastAll(start, end, layerMask);
            //揃っていると判断するカウント
            int cnt = 1;
            var panel = hit[0].transform.gameObject.GetComponent<Panel>();
            for (int i = 1; i < hit.Length; i ++)
            {
                var p = hit[i].transform.gameObject.GetComponent<Panel>();
                if(panel.State == p.State)
                {
                    cnt ++;
                }
            }
            if (cnt == BOARD_WIDTH)
            {
                for(int i = 0; i < hit.Length; i ++)
                {
                    var p = hit[i].transform.gameObject.GetComponent<Panel>();
                    if(!clearList.Contains(p))
                    {
                        clearList.Add(p);
                    }
                }
            }
        }

        for(var x = 0; x < BOARD_WIDTH; x ++)
        {
            //始点終点
            Vector2 start = new Vector2(BOARD_X + x, BOARD_Y);
            Vector2 end = new Vector2(BOARD_X + x, BOARD_Y + BOARD_HEIGHT - 1);
            //縦列探索
            RaycastHit2D[] hit = Physics2D.LinecastAll(start, end, layerMask);
            //揃っていると判断するカウント
            int cnt = 1;
            var panel = hit[0].transform.gameObject.GetComponent<Panel>();
            for (int i = 1; i < hit.Length; i ++)
            {
                var p = hit[i].transform.gameObject.GetComponent<Panel>();
                if(panel.State == p.State)
                {
                    cnt ++;
                }
            }
            if (cnt == BOARD_HEIGHT)
            {
                for(int i = 0; i < hit.Length; i ++)
                {
                    var p = hit[i].transform.gameObject.GetComponent<Panel>();
                    // A panel in both a full row and a full column is listed once, so it is
                    // removed and scored once.
                    if(!clearList.Contains(p))
                    {
                        clearList.Add(p);
                    }
                }
            }
        }

        //消した数を足す
        int clear_num = clearList.Count;
        //残りの数
        int rest_num = BOARD_WIDTH * BOARD_HEIGHT - clear_num;

        foreach(var p in clearList)
        {
            Sound.PlaySE("cursor04");
            //クリア演出
            for (int i = 0; i < 8; i ++)
            {
                // Directions 0, 45, and so on up to 315 spread the eight stars evenly around the
                // panel.
                StarParticle.Create(p.X, p.Y, 45 * i, 20);
            }
            p.Remove();

            yield return new WaitForSeconds(0.05f);
        }
        
        // Ten points per panel: one full row scores 50, a row and a column sharing a panel score
        // 90.
        int plusScore = clear_num * 10;

        //全消しならスコア10倍
        if (rest_num == 0)
        {
            // Clearing all 25 panels multiplies that by ten, so 250 becomes 2500.
            plusScore *= 10;
            commonText.text = "Perfect!";

            commonText.gameObject.SetActive(true);
        }

        //スコア加算
        score += plusScore;
        scoreText.text = score.ToString();
        if (score >= hiScore)
        {
            hiScore = score;
            hiScoreText.text = hiScore.ToString();
        }

        // 24 steps of 0.3 move every remaining panel down 7.2 units, more than the 7-unit height
        // of the board.
        for(int i = 0; i < 24; i ++)
        {
            foreach (var panel in Panel.Manager.pool)
            {
                if (panel.Exists)
                {
                    panel.Y -= 0.3f;
                }
            }
            yield return new WaitForSeconds(0.02f);
        }

        // 何が起こるかわからないので削除して再生成する
        Panel.Manager.RemoveAll();
        //盤面作る
        CreatePuzzleBoard(6f);

        // The new board was built 6 units higher; 20 steps of 0.3 bring it down those 6 units to
        // the normal rows.
        for (int i = 0; i < 20; i ++)
        {
            foreach (var panel in Panel.Manager.pool)
            {
                if (panel.Exists)
                {
                    panel.Y -= 0.3f;
                }
            }
            yield return new WaitForSeconds(0.02f);
        }

        commonText.gameObject.SetActive(false);

        //リストクリア
        touchedList.Clear();
        // Clearing the flag last keeps input blocked until the new board has landed.
        isClearing = false;
        yield break;
    }

    public void OnClickRestart()
    {
        // Restart is ignored while a clear runs, since ClearPanels rebuilds the board itself when
        // it finishes.
        if(isClearing)
        {
            return;
        }
        Sound.PlaySE("kettei-01");
        restartButton.SetActive(false);
        quitButton.SetActive(false);
        InitGame();
        CreatePuzzleBoard();
        StartCoroutine(CountDown(3));
    }

    public void OnClickQuit()
    {
        Sound.PlaySE("kettei-01");
        Application.Quit();
    }
}
