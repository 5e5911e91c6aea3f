/*
 * Keeps an untyped list of drawable objects; callers append arbitrary objects or a fixed polyline
 * path, and read or replace the whole list through one property.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;

namespace TeldaVo.Model {
    class DrawModel {
        private ArrayList drawObjects = new ArrayList();

        public DrawModel() {

        }

        public void AddLineShape() {
            GraphicsPath gp1 = new GraphicsPath();
            // Fifteen points inside a 0 to 100 box: y reaches 100 at x 20, falls to 0 at x 60, and
            // returns to 100 at x 100.
            Point[] points = 
			  {	new Point(0, 50), 
					new Point(10, 80),
					new Point(15, 95),
					new Point(20, 100),
					new Point(25, 95),
					new Point(30, 80),                              
					new Point(40, 50),
					new Point(50, 20),
					new Point(55, 5),
					new Point(60, 0),
					new Point(65, 5),
					new Point(70, 20),
					new Point(80, 50),
					new Point(90, 80),
					new Point(100, 100)};
            // AddLines joins consecutive points with straight segments into one open figure.
            gp1.AddLines(points);
            drawObjects.Add(gp1);
        }

        public void AddDrawObject(object drawObject) {
            drawObjects.Add(drawObject);
        }

        public ArrayList DrawObjects {
            get {
                return drawObjects;
            }
            set {
                // Setting replaces the list reference, so objects added earlier stay only in the
                // old list.
                drawObjects = value;
            }
        }
    }
}
