/*
 * Controls the player's digging vehicle: joystick driving and flying, ground checks, fuel and
 * life, tile digging, enemy hits, death, reset and saving PlayerData. Awake loads the save on a
 * worker thread through Loom. Back on the main thread, Init rebuilds the five part slots from the
 * equipped prefabs. Each physics step runs Movement, CreateRay, UpdateOli and CarGroundLock in
 * that order. LateUpdate stores the last nonzero velocity and refreshes the grounded state, and a
 * landing caught there can deal fall damage.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

[System.Serializable]
public class PlayerCarCompData {
    public int id;
    public string carName;
    public int level = 1;
}
public class PlayerController : MonoBehaviour
{
    public Material carMaterial;
    public static PlayerController Instance;
    public GetOre getOrePrb;
    public Sprite hartSprite;
    public PlayerData data;
    #region "Player信息"
    public float speed = 5;
    public float jumpForce;
    private bool isJump = true;
    #endregion
    public Rigidbody2D rBody;
    public Tilemap tilemap;
    [Header("组件")]
    public GameObject Fly;
    public GameObject Tail;
    public GameObject Body;
    public GameObject Head;
    public GameObject Foot;

    public ParticleSystem particle;
    public Animator gameOverAnimator;
    public SpriteRenderer gameOverSpriteRenderer;
    public GameObject gameOverPlane;
    private Animator headAnimator;
    /// <summary>
    /// Direction of the dig ray; Movement sets it to straight down or to the last horizontal input.
    /// </summary>
    private Vector2 workDir = new Vector2(1, 0);
    public bool IsFly = false;
    public bool IsWork = false;
    public Joystick joystick;
    public Button flyButton;
    /// <summary>
    /// Kept by LateUpdate so fall damage on landing can use the speed from before impact stopped
    /// the body.
    /// </summary>
    Vector2 lastVelocity;
    public float upNum;
    public float rightNum;
    /// <summary>
    /// Set during the blink after a hit so touching enemies deals no more damage until it ends.
    /// </summary>
    private bool CanWudi;
    public CinemachineCollisionImpulseSource MyInpulse;
    private bool CanMove = true;
    public double decOli = 0.5;
    public string dataPath = "Player_data";
    public static PlayerController GetInstance(){
        if(Instance == null){
            Instance = new PlayerController();
        }
        return Instance;
    }
    private void Awake() {
        Instance = this;
        JsonUtil.instance.Init();
        this.data = new PlayerData();
        LoadData();
        rBody = this.gameObject.GetComponent<Rigidbody2D>();
    }
    // Start is called before the first frame update
    void Start()
    {
        //复位
        UIManager.Instance.WaitTo(null,SetPlayerBody);
    }
    void SetPlayerBody(){
        rBody.bodyType = RigidbodyType2D.Dynamic;
    }
    private void OnCollisionEnter2D(Collision2D col) {
        // Counts the total of all stacks against capacity; when full, the ore still goes back to
        // the pool, so it disappears without being added.
        if(col.gameObject.tag == "Ore"){
            int count = 0;
            data.ores.ForEach((_ore)=>{
                count += _ore.num;
            });
            if(count >= data.GetItemMax()){
                UIManager.Instance.Tips(new TipsInfo(){text = "背包已满！"});
                OreData.Instance.Remove(col.gameObject);
                return;
            }
            OreController ore = col.gameObject.GetComponent<OreController>();
            // Stacks by item id: an existing entry's count grows, otherwise a new entry with count
            // 1 is added.
            PlayerOreData oreData = data.ores.Find((item)=>{
                return item.id == ore.item.id;
            });
            AudioManager.Instance.PlayCoinAudio();
            if(oreData != null){
                oreData.num ++;
            }else{
                PlayerOreData oreData2 = new PlayerOreData();
                oreData2.id = ore.item.id;
                oreData2.num = 1;
                data.ores.Add(oreData2);
            }
            GameObject.Instantiate(getOrePrb,col.gameObject.transform.position,Quaternion.identity).Init(ore.item.sprite,1);
            OreData.Instance.Remove(col.gameObject);
        }
    }
    private void OnTriggerStay2D(Collider2D col) {
        if(col.gameObject.tag == "Master"){
            if(CanWudi){
                return;
            }
            Debug.Log(transform.right);
            CanWudi = true;
            CanMove = false;
            rBody.velocity = Vector2.zero;
            // Knockback pushes against the facing kept in localScale.x: facing right (1) pushes
            // left by rightNum and up by upNum, from zero velocity.
            rBody.AddForce(new Vector2(-transform.localScale.x * rightNum,upNum));
            SetLife(-10);
            StartCoroutine(ShanShuo());
        }
    }
     /// <summary>
     /// Blinks the shared car material ten times, 0.2 seconds each. Control returns after the third
     /// blink (0.6 s), and hit immunity ends about 2.2 seconds after the hit.
     /// </summary>
     IEnumerator ShanShuo()
    {
        Color _color = carMaterial.color;
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(0.1f);
            _color.a = 0;
            carMaterial.color = _color;
             yield return new WaitForSeconds(0.1f);
            _color.a = 1;
            carMaterial.color = _color;
            if(i == 2){
                CanMove = true;
            }
        }
        yield return new WaitForSeconds(0.2f);
        CanWudi = false;
    }
    // Update is called once per frame
    void FixedUpdate()
    {
        Movement();
        CreateRay();
        UpdateOli();
        CarGroundLock();
    }
    void LateUpdate(){
        if(rBody.velocity.magnitude != 0){
            lastVelocity = rBody.velocity;
        }
        IsGround();
    }
    /// <summary>
    /// Keeps the body between x 0.5 and 39.5 and below y 19.5, putting it back just inside at 0.51,
    /// 39.49 or 19.49.
    /// </summary>
    public void CarGroundLock(){
        if(transform.position.x < 0.5f){
            Vector2 pos = rBody.position;
            pos.x = 0.51f;
            rBody.position = pos;
        }else if(transform.position.x > 40 - 0.5f){
            Vector2 pos = rBody.position;
            pos.x = 39.49f;
            rBody.position = pos;
        }
        int yMax = 20;
        if(transform.position.y > yMax - 0.5f){
            Vector2 pos = rBody.position;
            pos.y = yMax - 0.51f;
            rBody.position = pos;
        }
    }
    public void Movement(){
        if(CanMove == false || data.life <= 0){
            return;
        }
        float xMove = 0;
        float yMove = 0;
        // The stepped xMove and yMove only choose facing and dig direction; speed uses the raw
        // joystick value, so half tilt gives half speed.
        if(joystick.Horizontal > 0.1f){
            xMove = 1f;
        }
        if(joystick.Horizontal < -0.1f){
            xMove = -1f;
        }
        if(joystick.Vertical > 0.4f){
            yMove = 1f;
        }
        if(joystick.Vertical < -0.5f){
            yMove = -1f;
        }
        if(xMove != 0){
            transform.localScale = new Vector3(xMove,1,1);
        }
        Vector2 velocity = new Vector2(joystick.Horizontal * (speed + (float)data.GetRunSpeed()), rBody.velocity.y);
        rBody.velocity = velocity;
        if(IsFly){
            // Lift each physics step is 50 plus jumpForce scaled by the fly bonus, at least 1:
            // jumpForce 100 with bonus 0.5 gives 50 + 150 = 200.
            float force = 50 + Mathf.Max(jumpForce * (1 + (float)data.GetFlyForce()),1);
            rBody.AddForce(new Vector2(0,force));
            Fly.SetActive(true);
            this.IsWork = false;
            AudioManager.Instance.PlayFlyAudio();
        }
        // Down input aims the drill and head downward and wins over horizontal input; with no
        // input the previous direction stays.
        if(yMove == -1){
            workDir = new Vector2(0,-1);
            Head.transform.localRotation = Quaternion.Euler(0,0,-90);
            return;
        }else if(xMove != 0){
            workDir = new Vector2(xMove,0);
            Head.transform.localRotation = Quaternion.Euler(0,0,0);
        }
    }
    public void InFly(){
        IsFly = true;
    }
    public void OutFly(){
        IsFly = false;
        Fly.SetActive(false);
        AudioManager.Instance.StopFlyAudio();
    }
    public void Impulse(){
        MyInpulse.GenerateImpulse();
    }
    //消耗能源
    private void UpdateOli(){
        // Fuel drains while moving, digging or flying, at least 0.1 a second.
        if(rBody.velocity.x != 0 || IsWork || IsFly){
            double val = Mathf.Max((float)(decOli + data.GetDecOli()),0.1f);
            data.oli -= val * Time.deltaTime;
            if(data.oli < 0){
                // Fuel below zero turns into damage at ten life per unit: oli -0.05 gives
                // SetLife(-0.5), then the tank is set to 0.
                SetLife((float)data.oli * 10);
                data.oli = 0;
            }
        }
    }
    //设置Hart
    public void SetLife(float num){
        // Returns only when already dead and the change would leave life at or below zero, so a
        // large enough heal still goes through.
        if(data.life <= 0 && data.life + num <= 0){
            return;
        }
        // Each change shows a heart popup with the amount cast to int, so -0.5 displays as 0.
        GetOre getOre = GameObject.Instantiate(this.getOrePrb,transform.position,Quaternion.identity);
        getOre.Init(hartSprite,(int)num);
        getOre.spriteRenderer.rectTransform.localScale = new Vector3(0.5f,0.5f,1);
        data.life += num;
        if(data.life <= 0){
            data.life = 0;
            //死亡
            GameOver();
        }
    }
    #region 挖矿
    /// <summary>
    /// Digging starts only when alive and grounded, then goes on until StopWorkOre or until
    /// Movement clears it while flying.
    /// </summary>
    public void WorkOre(){
        if(data.life <= 0){
            return;
        }
        if(!IsGround()){
            return;
        }
        IsWork = true;
    }
    public void StopWorkOre(){
        IsWork = false;
    }
    /// <summary>
    /// While digging, each step casts one unit along workDir on the Ground layer. A Ground hit
    /// damages the tile there, and a Master hit calls BeAtk on its BaseMaster.
    /// </summary>
    private void CreateRay(){
        if(!IsWork){
            if(particle.isPlaying){
                particle.Stop();
            }
            AudioManager.Instance.StopAtkOreAudio();
            return;
        }
        Vector2 direction = workDir.normalized;
        RaycastHit2D hit = Raycast(new Vector2(0,0),direction,1,LayerMask.GetMask("Ground"));
        if(hit){
            if(hit.collider.tag == "Ground"){
                Vector3 point = Vector3.zero;
                // Stepping 0.01 against the surface normal puts the point inside the hit tile
                // rather than on its edge, where it could map to the empty cell next to it.
                point.x = hit.point.x - 0.01f * hit.normal.x;
                point.y = hit.point.y - 0.01f * hit.normal.y;
                Vector3Int pos = tilemap.WorldToCell(point);
                TileItem tile = (TileItem)tilemap.GetTile(pos);
                if(tile){
                    // Life is kept on the cell's own ItemAssets, which the map saves.
                    tile.itemAssets.life -= data.GetAtk();
                    if(!particle.isPlaying){
                        particle.Play();
                    }
                    AudioManager.Instance.PlayAtkOreAudio();
                    if(tile.itemAssets.life <= 0){
                        tile.itemAssets.life = 0;
                        // maxDeep keeps the lowest rounded-up y at which a tile was broken; y -4.3
                        // gives -4.
                        if(GetIntY() < data.maxDeep){
                            data.maxDeep = GetIntY();
                        }
                        tilemap.SetTile(pos,null);
                    }
                }
            }else if(hit.collider.tag == "Master"){
                AudioManager.Instance.PlayAtkOreAudio();
                hit.transform.GetComponent<BaseMaster>().BeAtk();
            }
        }
    }
    bool isGround = false;
    /// <summary>
    /// Two short downward rays under the left and right edges decide grounding. Diaoluo runs only
    /// when this goes from airborne to grounded, so fall damage comes once per landing.
    /// </summary>
    bool IsGround(){
        RaycastHit2D left = Raycast(new Vector2(-0.2f,-0.36f),new Vector2(0,-1).normalized,0.2f,LayerMask.GetMask("Ground"));
        RaycastHit2D right = Raycast(new Vector2(0.2f,-0.36f),new Vector2(0,-1).normalized,0.2f,LayerMask.GetMask("Ground"));
        if(!isGround){
            if(left || right){
                this.isGround = true;
                Diaoluo();
            }
        }else{
            if(!left && !right){
                this.isGround = false;
            }
        }
        return this.isGround;
    }
    private void Diaoluo(){
        // Landing faster than 15 costs ten life per extra unit: -20 gives (15 - 20) * 10 = -50,
        // and the explosion plays.
        if(lastVelocity.y < -15f){
            float num = (15 + lastVelocity.y) * 10;
            SetLife(num);
            PlayBoom();
        }
    }
    RaycastHit2D Raycast(Vector2 offset ,Vector2 rayDirection ,float length,LayerMask layer){
        Vector2 pos = rBody.transform.position;
        RaycastHit2D hit = Physics2D.Raycast(pos + offset, rayDirection, length, layer.value);
        var color = hit ? Color.red : Color.white;
        Debug.DrawRay(pos + offset, rayDirection * length, color);
        return hit;
    }
    /// <summary>
    /// Snaps x to the nearest cell centre at n + 0.5: x 3.8 leaves 0.3 and moves to 3.5, and x 3.2
    /// leaves 0.7 and moves to 3.5.
    /// </summary>
    private void PositionMust(){
        if(!IsWork){
            return;
        }
        float numX = (rBody.transform.position.x - 0.5f) % 1;
        if(numX != 0){
            Vector2 newPos=  rBody.transform.position;
            if(numX > 0){
                if(numX < 0.5f) {
                    newPos.x -= numX;
                }else{
                    newPos.x += (1 - numX);
                }
            }else{
                if(numX > -0.5f){
                    newPos.x -= numX;
                }else{
                    newPos.x += (-1 - numX);
                }
            }
            this.rBody.MovePosition(newPos);
        }
    }
    void Work(){
    }
    #endregion
    /// <summary>
    /// Rounds up: y 2.1 gives 3 and y -2.9 gives -2.
    /// </summary>
    public int GetIntY() {
        return (int)Mathf.Ceil(Instance.transform.position.y);
    }
    /// <summary>
    /// Resets data, can move to the saved position, then swaps each slot's first child for the
    /// equipped part. Destroy waits until the end of the frame, so SetAsFirstSibling puts the new
    /// part at index 0, where the next Init will find it.
    /// </summary>
    public void Init(bool setSpace = true){
        data.Init();
        GameManager.Instance.InitDoor();
        if(setSpace){
            transform.position = GameManager.Instance.Vector3Parse(data.space);
        }
        Destroy(Fly.transform.GetChild(0).gameObject);
        Destroy(Tail.transform.GetChild(0).gameObject);
        Destroy(Body.transform.GetChild(0).gameObject);
        Destroy(Head.transform.GetChild(0).gameObject);
        Destroy(Foot.transform.GetChild(0).gameObject);
        //创建载具零件
        GameObject flyComp = Instantiate(data.flyComp.prefab);
        flyComp.transform.SetParent(Fly.transform,false);
        flyComp.transform.SetAsFirstSibling();
        GameObject tailComp = Instantiate(data.tailComp.prefab);
        tailComp.transform.SetParent(Tail.transform,false);
        tailComp.transform.SetAsFirstSibling();
        GameObject bodyComp = Instantiate(data.bodyComp.prefab);
        bodyComp.transform.SetParent(Body.transform,false);
        bodyComp.transform.SetAsFirstSibling();
        // SetParent with worldPositionStays false keeps the 0.937 offset as the head's local
        // position.
        GameObject headComp = GameObject.Instantiate(data.headComp.prefab,new Vector2(0.937f,0),Quaternion.identity);
        headComp.transform.SetParent(Head.transform,false);
        headComp.transform.SetAsFirstSibling();
        GameObject footComp = GameObject.Instantiate(data.footComp.prefab);
        footComp.transform.SetParent(Foot.transform,false);
        footComp.transform.SetAsFirstSibling();
        if(data.life <= 0.01f){
            //死亡
            GameOver();
        }
    }
    /// <summary>
    /// Reads the save on a worker thread, then on the main thread keeps the loaded data if there is
    /// any and runs Init, because it touches Unity objects.
    /// </summary>
    private void LoadData(){
        Loom.RunAsync((()=>{
            PlayerData d = JsonUtil.instance.Load<PlayerData>(dataPath);
            Loom.QueueOnMainThread(()=>{
                if(d != null){
                    this.data = d;
                }
                Init(true);
                data.version = 2;
           });
        }));
    }
    public void SaveData(){
        this.data.space = Instance.transform.position.ToString();
        Debug.Log(this.transform.position);
        // The worker writes a copy, so play on the main thread cannot change it mid-write.
        var copy = JsonUtility.FromJson<PlayerData>(JsonUtility.ToJson(this.data));
        Loom.RunAsync((()=>{
            JsonUtil.instance.Save(dataPath,copy);
        }));
    }
    public void OnApplicationFocus(bool focus) {
        Debug.Log("OnApplicationFocus_" + focus);
        if(!focus){
            SaveData();
        }
    }

    public void GameOver(){
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        PlayBoom();
    }
    void PlayBoom(){
        AudioManager.Instance.PlayBoomAudio();
        gameOverSpriteRenderer.enabled = true;
        gameOverAnimator.enabled = true;
    }
    /// <summary>
    /// Rewinds Boom to its first frame and evaluates it before disabling, so the next PlayBoom
    /// starts from the beginning.
    /// </summary>
    public void _GameOverSet(){
        //设置boom
        gameOverAnimator.Play("Boom",0,0);
        gameOverAnimator.Update(0);
        gameOverAnimator.enabled = false;
        gameOverSpriteRenderer.enabled = false;
        // The explosion also plays on hard landings, so the panel shows only when life is at zero.
        if(data.life <= 0){
            gameOverPlane.SetActive(true);
        }
    }
    /// <summary>
    /// Shows the children again and moves to (20, 1). With LookAd, life and fuel refill and ores
    /// are kept; without it the carried ores are lost.
    /// </summary>
    public void GameReset(bool LookAd = false){
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
        if(LookAd == true){
            Instance.data.life = Instance.data.GetLifeMax();
            Instance.data.oli = Instance.data.GetOliMax();
        }else{
            data.ores.Clear();
        }
        Vector3 pos = transform.position;
        pos.x = 20;
        pos.y = 1f;
        transform.position = pos;
        // An empty hartLife is refilled; without LookAd this also pays hartLifeMax × 20 coins, so
        // 3 gives 60.
        if(data.hartLife <= 0){
           data.hartLife = data.hartLifeMax;
           
           if(LookAd == false){
                data.coin += ((int)data.hartLifeMax) * 20;
           }
        }
        gameOverPlane.SetActive(false);
    }
}
