/*
 * Builds a view from the Resources asset View/BattleField and, in the editor, outlines the battle
 * grid as red gizmos. OnDrawGizmos reads sizes from Configration and the shared
 * BattleFieldMediator.BattleSpace object. DrawHorizontalRect maps each rectangle into that
 * object's space and draws its four edges.
 */
using UnityEngine;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    class BattleFieldView : ValdarenView
    {
        public BattleFieldView()
            : base()
        {
        }

        public override void InitializeView(EventDispatcher eventDispatcher)
        {
            // 必须要调用此方法
            base.InitializeView(eventDispatcher);
            TextAsset ta = (TextAsset)Resources.Load("View/BattleField", typeof(TextAsset));
            this.MakeUIWithXML(ta.text);
        }

        //绘制战场内格子划分情况
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            if (BattleFieldMediator.BattleSpace != null)
            {
                float rectX = 0;
                float rectY = 0;
                float verticalH = 0;
                // The outer frame is centred on the origin: the river width plus six column widths
                // across, and all horizontalNum rows deep.
                float rectW = Configration.RiverWidth + 6 * Configration.verticalDistance;
                float rectH = Configration.horizontalNum * Configration.horizontalDistance;
                DrawHorizontalRect(rectX, rectY, rectW, rectH, verticalH, BattleFieldMediator.BattleSpace);
                // i % horizontalNum picks the row and i / horizontalNum the column; each cell is
                // drawn once, then again mirrored through the origin for the opposite side of the
                // river.
                for (int i = 0; i < Configration.verticalNum * Configration.horizontalNum; i++)
                {
                    //grid划分
                    rectX = Configration.RiverWidth / 2 + (i / Configration.horizontalNum) * Configration.verticalDistance + Configration.verticalDistance / 2;
                    // Row centres are shifted to straddle zero; for example, horizontalNum 3 and
                    // horizontalDistance 2 give -2, 0 and 2.
                    rectY = ((i % Configration.horizontalNum) * Configration.horizontalDistance) - Configration.horizontalNum * Configration.horizontalDistance / 2 + Configration.horizontalDistance / 2;
                    rectW = Configration.verticalDistance;
                    rectH = Configration.horizontalDistance;
                    DrawHorizontalRect(rectX, rectY, rectW, rectH, verticalH, BattleFieldMediator.BattleSpace);
                    DrawHorizontalRect(-rectX, -rectY, rectW, rectH, verticalH, BattleFieldMediator.BattleSpace);
                }
            }
        }

        private void DrawHorizontalRect(float rectX, float rectY, float rectW, float rectH, float verticalH, GameObject o)
        {
            // The corners lie in the local XZ plane at height verticalH, with rectY used as the Z
            // centre.
            Vector3[] vetexes = new Vector3[] { new Vector3(rectX - rectW / 2, verticalH, rectY - rectH / 2), 
                new Vector3(rectX - rectW / 2, verticalH, rectY + rectH / 2), 
                new Vector3(rectX + rectW / 2, verticalH, rectY + rectH / 2), 
                new Vector3(rectX + rectW / 2, verticalH, rectY - rectH / 2) };
            // With an object, the corners go through its TransformPoint, so the outline follows
            // its position, rotation and scale; without one they stay in world coordinates.
            if (o != null)
            {
                for (int i = 0; i < 4; i++)
                {
                    vetexes[i] = o.transform.TransformPoint(vetexes[i]);
                }
            }
            Gizmos.DrawLine(vetexes[0], vetexes[1]);
            Gizmos.DrawLine(vetexes[1], vetexes[2]);
            Gizmos.DrawLine(vetexes[2], vetexes[3]);
            Gizmos.DrawLine(vetexes[3], vetexes[0]);
        }
    }
}
