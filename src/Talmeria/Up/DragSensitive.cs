/*
 * Turns a stream of pointer positions into a drag strength kept between 0 and 1. Each UpdateDrag
 * logs the distance moved since the previous sample and drops samples older than two seconds. It
 * then averages the rest in 768-pixel-screen units and raises or lowers the weight depending on
 * that average. SetWeight seeds the history with 50 synthetic samples, so a released drag fades
 * from a chosen strength.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Talmeria.Up
{
/// <summary>
/// 处理可累积拖动x的类
/// </summary>
public class DragSensitive
{
 /// <summary>
 /// 用来判断是否可转动的最小个数
 /// </summary>
 private const int MIN_ENTRY_COUNT = 10;
 /// <summary>
 /// 标准高度为768像素时的滑动数据
 /// </summary>
 private const float STANDARD_HEIGHT = 768.0f;
   
 /// <summary>
 /// 判断状态时用的权重，可判断滑动上升＞1时还是下降＜0（重力加速）
 /// </summary>
 private const float ADJUST_WEIGHT = 0.4f;

 private Vector3 prevPos = Vector3.zero;
 private Vector3 curPos = Vector3.zero;

 private struct DistanceEntry
 {
     public float distance;
     public float time;

     public DistanceEntry(float dist, float t)
     {
         distance = dist;
         time = t;
     }
 }

 private List<DistanceEntry> dists = new List<DistanceEntry>();

 //上升/下降
 private enum DragUpDownState
 {
     DUDS_HOLD,
     DUDS_UP,
     DUDS_DOWN,
 }

 private DragUpDownState curState;
 private float curWeight;
 private float avgDist;

 public DragSensitive()
 {
 }

 public void Clear()
 {
     dists.Clear();

     prevPos = Vector3.zero;
     curPos = Vector3.zero;
     curState = DragUpDownState.DUDS_HOLD;
     curWeight = 0.0f;
     avgDist = 0.0f;
 }

 /// <summary>
 /// 设置权重(松开时的重力加速度系数)
 /// </summary>
 public void SetWeight(float weight)
 {
     Clear();
     curWeight = weight;

     float height2FullScrWeight = Screen.height / STANDARD_HEIGHT;

     for (int i = 0; i < 50; ++i)
     {
         // Samples are spaced about one 60 fps frame apart and cover 0.83 s. The Screen.height/768
         // factor cancels the 768/Screen.height scaling in CalcAvgDistance, so each seeded entry
         // counts as weight.
         dists.Add(new DistanceEntry(height2FullScrWeight * weight, Time.time - i * 0.01666f));
     }
 }

 /// <summary>
 /// 点击并更新拖动（目前“拖动”在有些工程中等同于“滑动”，在Kuung工程中要区分开来）
 /// </summary>
 public void UpdateDragOn(Vector3 curPos)
 {
     UpdateDrag(curPos, true);
 }

 /// <summary>
 /// 松开左键之后重置
 /// </summary>
 public void UpdateDragOff(Vector3 curPos)
 {
     UpdateDrag(curPos, false);
 }

 /// <summary>
 /// 更新动向(整合时候注意，修改了这里的结构，其他方法可能有依赖关系)
 /// </summary>
 public void UpdateDrag(Vector3 curPos, bool isDragOn)
 {
     if (isDragOn)
     {
         // Vector3.zero means there has been no earlier sample since Clear, so the first press
         // logs zero distance instead of a jump from the origin.
         if (prevPos == Vector3.zero)
         {
             prevPos = curPos;
         }
         else
         {
             prevPos = this.curPos;
         }
         this.curPos = curPos;
     }
     else
     {
         // On release both positions become the release point, so a zero distance is logged and
         // the average sinks.
         this.curPos = prevPos = curPos;
     }

     dists.Add(new DistanceEntry(Vector3.Distance(prevPos, curPos), Time.time));

     CleanDistanceEntry();

     // Example: 10 samples of 20 px on a 768 px screen sum to 200. Dividing by max(10, 10) and
     // multiplying by 0.4 gives 8, which is capped to 1, so the state is UP. Averages from 0.5 to
     // 0.75 leave the weight unchanged.
     avgDist = CalcAvgDistance();
     //状态判断数值，可调节
     if (avgDist > 0.75f)
     {
         curState = DragUpDownState.DUDS_UP;
     }
     else if (avgDist < 0.5f)
     {
         curState = DragUpDownState.DUDS_DOWN;
     }
     else
     {
         curState = DragUpDownState.DUDS_HOLD;
     }

     switch (curState)
     {
         case DragUpDownState.DUDS_UP:
         {
             curWeight += Time.deltaTime * 2.3f;
             if (curWeight > 1.0f)
             {
                 curWeight = 1.0f;
             }
         }
             break;

         case DragUpDownState.DUDS_DOWN:
         {
             curWeight -= Time.deltaTime * 2.0f;
             if (curWeight < 0.0f)
             {
                 curWeight = 0.0f;
             }
         }
             break;

         default:
             break;
     }
 }

 /// <summary>
 /// 清理滑动超时的主要数据
 /// </summary>
 private void CleanDistanceEntry()
 {
     for (int i = 0; i < dists.Count; ++i)
     {
         // After each removal the scan restarts by recursion, because RemoveAt shifts the later
         // entries down.
         if (dists[i].time + 2.0f < Time.time)
         {
             dists.RemoveAt(i);
             CleanDistanceEntry();
             break;
         }
     }
 }

 /// <summary>
 /// 计算平均滑动距离
 /// </summary>
 private float CalcAvgDistance()
 {
     float avgDist = 0.0f;
     float height2FullScrWeight = STANDARD_HEIGHT / Screen.height;
     for (int i = 0; i < dists.Count; ++i)
     {
         avgDist += dists[i].distance * height2FullScrWeight;
     }
     return Mathf.Min(1.0f, avgDist / Mathf.Max(dists.Count, MIN_ENTRY_COUNT) * ADJUST_WEIGHT);
 }

 /// <summary>
 /// 获取拖动力度
 /// </summary>
 public float GetDragWeight()
 {
     return curWeight;
 }

}
}
