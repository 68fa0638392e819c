/*
 * Turns a stream of position fixes into a point and heading placed a set path length behind the
 * newest fix. UpdatePoint runs a three-state machine. The first fix fills the whole history, and
 * the second waits for enough movement to give a first heading. Later fixes shift into a 30-slot
 * history only once they are more than DistanceToAdd from the last kept point. Moving then adds
 * segment lengths from the newest end until the sum passes DistanceAntToBotalon, places ResuPoint
 * on that segment, and ResuCurveRedy reports once this has happened.
 */
using System;
using TypesPoint;
using _GeometryGuaja;

namespace _CurveMachine
{
    public static class CurveMachine 
    {
        /// <summary>
        /// Fill state of the history; UpdatePoint moves it from FirstPoint to SecondPoint to
        /// MajorToTwoPoint, and only Reset sets it back.
        /// </summary>
        public enum TCountPoints : byte 
              {           
              FirstPoint=0,
              SecondPoint,
              MajorToTwoPoint
              };


        static float Grade_UserGps;       
        static  float DistnceToAdd = 1.0F;
        static float DistnceAntToOjo = 1.2F;

        static  float DistnceAntToBotalon = 5.0F;

        static int SkipPoint = 0;
        static bool IsUsedGradeGps = false;
        static bool isRedyToSend = false;

        /// <summary>
        /// History with the newest point at index 0; ArrDistance[i] holds the length between
        /// ArrTmpPoint[i] and ArrTmpPoint[i+1], so index 0 is the not-yet-kept distance from the
        /// live fix.
        /// </summary>
        static CPointF[] ArrTmpPoint = new CPointF[30];
        static float[] ArrDistance = new float[29];
        static CPointF Point_Res;
        static float Distance=0.0F;
        static TCountPoints CountPoints = TCountPoints.FirstPoint;
        static float Grade_Resu;



     /// <summary>
     /// Points are left as they are because the next UpdatePoint refills every slot in the
     /// FirstPoint state; Point_Res and Grade_Resu keep their last values.
     /// </summary>
     public static void Reset()
      {
          CountPoints=TCountPoints.FirstPoint;
          for (int i = 0; i < 29; i++)
          {
              ArrDistance[i] = 0;
          }
         isRedyToSend = false;
          
      }

    /// <summary>
    /// Shifts every stored point by (-X, -Y) and recomputes the result so ResuPoint follows the
    /// same offset.
    /// </summary>
    public static void CorrectLine(float X, float Y)
    {
        for (int i=0;i<30;i++)
        {
            ArrTmpPoint[i].X-=X;
            ArrTmpPoint[i].Y-=Y;
         }
        Moving();
    }

      public static void UpdatePoint(CPointF P,float Angle)
      {
          Grade_UserGps = Angle;   
     
         switch (CountPoints)
         {
             case TCountPoints.FirstPoint:
                 for (int i = 0; i < 30; i++)
                 {
                     ArrTmpPoint[i] =P;        
                 }
                
                 for (int i = 0; i < 29; i++)
                 {
                     ArrDistance[i] = 0;
                 };
                                                 
                 CountPoints = TCountPoints.SecondPoint;
              break;
             case TCountPoints.SecondPoint:
              // Until the move from the first fix exceeds DistnceToAdd, each new fix only replaces
              // slot 0 and no point result is produced.
              ArrTmpPoint[0] = P;
              if (CalculateDistance()) 
              {
                  ArrTmpPoint[1] = ArrTmpPoint[0];
                  ArrDistance[1] = ArrDistance[0];
                  ArrDistance[0] = 0;
                  // Index 2 still holds the first fix (every slot took it).
                  Grade_Resu = GeometryGua.GetGradesFromTwoPoint(ArrTmpPoint[2], ArrTmpPoint[0]);
                  CountPoints = TCountPoints.MajorToTwoPoint;
                  
              }
           
             break;
             case TCountPoints.MajorToTwoPoint:
             ArrTmpPoint[0] = P;
              // Slot 0 always tracks the live fix; the history shifts only when it is more than
              // DistnceToAdd from slot 1, after which ArrDistance[0] is 0 and the newest kept
              // point sits in both slots 0 and 1.
              if (CalculateDistance()) 
              {
                  // Each kept point counts SkipPoint down; once it is zero, the next kept point
                  // switches the heading from the GPS angle back to the one taken from stored
                  // points.
                  if (SkipPoint != 0) 
                  {
                      SkipPoint--;
                  }
                  else
                  {
                      IsUsedGradeGps = false;
                  }
                  for (int i = 29; i > 0; i--)
                  {
                      ArrTmpPoint[i]=ArrTmpPoint[i-1];
                  }
                  for (int i = 28; i > 0; i-- )
                  {
                      ArrDistance[i] = ArrDistance[i-1];
                  }                  
                  ArrDistance[0] = 0;
              }        
              Moving();

             break;
         }      
      }

      public static float DistanceToAdd
      {
          get
          {
              return DistnceToAdd;
          }
          set
          {
              DistnceToAdd=value;
          }
      }

      public static float DistanceAntToOjo
      {
          get
          {
              return DistnceAntToOjo;
          }
          set
          {
              DistnceAntToOjo=value;
          }
      }

      public static float DistanceAntToBotalon
      {
          get
          {
              return DistnceAntToBotalon;
          }
          set
          {
              DistnceAntToBotalon=value;
          }
      }

      public static  bool ToUsedGradeGps
      {
          set
          {
              IsUsedGradeGps=value;
              // Truncated count of kept points spanning the antenna-to-boom distance, e.g. 5.0 /
              // 1.0 gives 5.
              SkipPoint=(int)(DistnceAntToBotalon/DistnceToAdd);
          }
      }

      public static bool ResuCurveRedy
      {
          get
          {
              return isRedyToSend;
          }
      }

      public static CPointF ResuPoint
      {
          get
          {
              return Point_Res;
          }
      }

      public static float ResuAngle
      {
          get
          {
            return Grade_Resu;
          }
      }

      static bool CalculateDistance() 
         {
         
          Distance=(float)Math.Sqrt(Math.Pow(ArrTmpPoint[1].Y-ArrTmpPoint[0].Y,2) + Math.Pow(ArrTmpPoint[1].X-ArrTmpPoint[0].X,2));
          Distance=Math.Abs(Distance);
          ArrDistance[0]=Distance;

          // Strictly greater, so a move of exactly DistnceToAdd is not kept.
          if (Distance>DistnceToAdd) 
          {
             return true;
          }
             return false;
      }

      static void  Moving()
      {
        int Count=0;
      
        float TotalDistanceUsed=0;

        // Count stops at the segment where the running sum first passes DistnceAntToBotalon.
        // Example: distances 0.3, 2, 2, 2 with 5.0 give sums 0.3, 2.3, 4.3, 6.3, so Count is 3 and
        // the overshoot is 1.3.
        for (Count=0;Count<28;Count++)
             {
             
              TotalDistanceUsed=TotalDistanceUsed + ArrDistance[Count];
              if (TotalDistanceUsed>DistnceAntToBotalon) 
                 {
                  isRedyToSend=true;
                  break;
                 }
             
             }

              float _DistanceMoving=TotalDistanceUsed - DistnceAntToBotalon;
         
              // If no sum over the first 28 entries passes the distance, the history is too short
              // and the previous result stays.
              if (_DistanceMoving <=0.0f) 
        {      
            return; 
        }
      
           float _Rads=GeometryGua.GetRadianFromTwoPoint(ArrTmpPoint[Count+1],ArrTmpPoint[Count]);
           // Measures the overshoot from the older point of the segment, Count+1, along the angle
           // GeometryGua derives from its two points; in the example, 1.3 from slot 4 on the angle
           // of slots 4 and 3.
           Point_Res=GeometryGua.GetNewPointOrgRadLong(ArrTmpPoint[Count+1],_Rads,_DistanceMoving);
          
          // While the GPS flag is set, the heading comes straight from the last UpdatePoint angle
          // instead of from the segment.
          if (IsUsedGradeGps) 
          {
                
              Grade_Resu=Grade_UserGps;  
          }else
          {
              Grade_Resu = GeometryGua.GetGradesFromTwoPoint(ArrTmpPoint[Count+1],ArrTmpPoint[Count]);
             
          }

    }

    }
}
