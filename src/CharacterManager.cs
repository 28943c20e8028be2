/*
 * Moves a keyboard-driven character over the map one unit at a time, checking each step with
 * map.HitTest so it stops at walls, climbs onto floor it runs into, lands and stops at ceilings.
 * Gravity builds a per-frame vertical speed that W sets upward. Position is kept in map
 * coordinates, read from the transform once in Start and written back after every Update, so map
 * must be set before Start.
 */
using UnityEngine;

public class CharacterManager : MonoBehaviour
{
    //地形マップへの参照
    public MapDestructions map;

    //体への参照
    public Transform body;

    //ジャンプ中(地面に着くまで)かどうか記録するフラグ
    bool jumping;
    //キャラクターの移動に使うスピード(Fはマップのブロック数と重力に依存する)
    float character_speed;

    //Move keys.
    public bool enableMove = true;

    //移動スピード
    public int moveSpeed = 3;

    //キャラクターの大きさ
    public Vector2 bodySize = new Vector2(20, 40);
    //キャラクターの現在座標
    Vector3 position = new Vector3();

    // Use this for initialization
    void Start()
    {
        //初期位置設定
        position = map.MPointToSPoint(transform.localPosition);
    }

    // Update is called once per frame
    void Update()
    {
        //左移動
        if (enableMove)
        {
            // Horizontal steps are not scaled by Time.deltaTime, so each frame moves up to
            // moveSpeed units.
            if (Input.GetKey(KeyCode.A))
            {
                // One unit per iteration, so a wall stops the character exactly where it is hit.
                for (int i = 0; i < moveSpeed; i++)
                {
                    //左移動可能判定
                    if (!map.HitTest((int)position.x - ((int)(bodySize.x / 2) + 1), (int)position.y + (int)(bodySize.y / 2), 1, (int)(bodySize.y - 5)))
                    {
                        // With the default 20x40 body, the wall probe above is the single column
                        // at x-11, 35 units tall, starting at y+20.
                        position.x -= 1;//左に移動

                        //左移動時に床にあたっている状態を判定し
                        while (map.HitTest((int)position.x - ((int)bodySize.x / 2), (int)position.y - ((int)(bodySize.y / 2) - 1), (int)(bodySize.y / 2), 1))
                        {
                            // Raises the character until the floor probe is clear, which lets it
                            // walk up slopes or steps.
                            position.y += 1;//当たっていれば上にあがって直す
                        }
                    }
                }

                //キャラクターの向きを左に
                body.localScale = new Vector3(1, 1, 1);
            }
            //右移動
            if (Input.GetKey(KeyCode.D))
            {
                // If A and D are both held, both loops run and the facing set after this one wins.
                for (int i = 0; i < moveSpeed; i++)
                {
                    //右移動可能判定
                    if (!map.HitTest((int)position.x + ((int)(bodySize.x / 2)), (int)position.y + (int)(bodySize.y / 2), 1, (int)(bodySize.y - 5)))
                    {
                        // The right probe is at x+10 for the default body, one column closer than
                        // the left probe at x-11.
                        position.x += 1;//右に移動

                        //右移動時に床にあたっている状態を判定し
                        while (map.HitTest((int)position.x - ((int)bodySize.x / 2), (int)position.y - ((int)(bodySize.y / 2) - 1), (int)(bodySize.y / 2), 1))
                        {
                            // Same step-up as when moving left.
                            position.y += 1;//当たっていれば上にあがって直す
                        }
                    }
                }

                //キャラクターの向きを右に
                body.localScale = new Vector3(-1, 1, 1);
            }

            //ジャンプ
            if (Input.GetKey(KeyCode.W) && !jumping)
            {
                //落下速度を上向きに変更
                character_speed = -7.0f;
                //ジャンプ中判定
                jumping = true;
            }
        }



        //重力加速
        character_speed += Time.deltaTime * 25 * map.garvity;

        //落下時
        if (character_speed > 0)
        {
            //移動、落下速度分Y座標を下に移動
            for (int i = 0; i < character_speed; i++)
            {
                //地面にあたって無ければY座標を減少
                if (!map.HitTest((int)position.x - ((int)bodySize.x / 2), (int)position.y - ((int)(bodySize.y / 2) - 1), (int)(bodySize.y / 2), 1))
                {
                    // The loop bound is a float, so a speed of 2.3 takes three steps (i = 0, 1,
                    // 2).
                    position.y -= 1;
                }
                //あたっていたらジャンプ判定off
                else
                {
                    // Landing is the only place jumping is cleared, so W cannot start another jump
                    // mid-air.
                    jumping = false;
                    // A speed of zero also ends this loop on its next check.
                    character_speed = 0;
                }
            }
        }
        
        
        //ジャンプ時
        else
        {
            //移動、ジャンプ速度文Y座標を上に移動
            for (int i = 0; i < Mathf.Abs(character_speed); i++)
            {
                //天井に当たって無ければY座標を上げる
                if (!map.HitTest((int)position.x - ((int)bodySize.x / 2), (int)position.y + ((int)bodySize.y / 2), (int)(bodySize.y / 2), 1))
                {
                    // Rising continues while the loop re-reads Mathf.Abs(character_speed) each
                    // pass.
                    position.y += 1;
                }
                //あたっていたら速度を０に
                else
                {
                    // Hitting a ceiling zeroes the speed, which ends the loop and lets gravity
                    // start the fall.
                    character_speed = 0;
                }
            }
        }

        //座標の再設定
        transform.localPosition = map.SPointToMPoint(position);
    }
}
