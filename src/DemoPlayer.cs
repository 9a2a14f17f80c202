/*
 * Bootstraps the scene from this object. Awake loads config, publishes this object and its child
 * effects through GlobalVariable, and registers the four game-stage states. Update then drives the
 * timers and the state machine every frame.
 */
using UnityEngine;

public class DemoPlayer : MonoBehaviour
{
    private StateManager SManager = new StateManager();
    public static DemoPlayer Instance;
    public bool isSceond;
    public Animation ship_start;
    public bool isReStart;
    void Awake()
    {
        
        Instance = this;
        GlobalConfig.Read();
        GameSetting.Setting();
        GlobalVariable.initGame = GetComponent<InitGame>();
        GlobalVariable.OVRCameraGob = gameObject;
        GlobalVariable.passEffect = SFs.FindInChildren<Transform>(transform, "fx_chongdong").GetComponent<ParticleSystem>();
        GlobalVariable.selfGob = SFs.FindInChildren<Transform>(transform, "Self").gameObject;
        GlobalVariable.yunshiEffect = SFs.FindInChildren<Transform>(transform,"FX_yunshi").GetComponent<ParticleSystem>();
        ship_start = GetComponent<Animation>();
        AddState();
    }
    void OnDestroy()
    {
        Instance = null;
    }
    void Start()
    {
        // When isSceond is set, this loads "space_02" and, five seconds later, switches the stage
        // to Fight through ChangeScene.
        if (isSceond)
        {
            Application.LoadLevel("space_02");
            Invoke("ChangeScene", 5);
        }
    }
    private void ChangeScene()
    {
        StateManager.StateTransition(GameStage.Fight);
    }
   
    void Update()
    {
        // Each frame runs in this order: the test timers tick, then the current state updates,
        // then TimerManager runs.
        TimerManagerTest.Tick();
        SManager.UpdateState();
        TimerManager.Run();
    }
  

    void AddState()
    {
        StateManager.AddState(GameStage.StartGame, new StartGame());
        StateManager.AddState(GameStage.Appear, new Appear());
        StateManager.AddState(GameStage.Fight, new Fight());
        StateManager.AddState(GameStage.Fly, new Fly());
    }
}
