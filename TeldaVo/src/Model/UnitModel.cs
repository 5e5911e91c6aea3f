/*
 * UnitModel's nested Unit enum distinguishes voltage from current, and the class holds no state.
 */
using ZalraNo;
using ZalraNo.Model.Event;

namespace TeldaVo.Model
{
    public class UnitModel
    {

        /******** Enums *******/

        public enum Unit
        {
            VOLTAGE,
            CURRENT
        };


        /********** Methods ***********/

        public UnitModel()
        {
        }


    }
}
