// Stand-in for the product's To-Do module (the To Do center, not here): its To-Dos, read from the
// company database (table abmc_todo, whose connection string the core gives), and the event that
// tells of a To-Do the To Do center added, changed or deleted.
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using iAnywhere.Data.SQLAnywhere;
using ToDoCenter.Model;

namespace ToDoCenter.Model
{
    public enum ToDoOperationsEnum
    {
        Add,
        Update,
        PreDelete,
        Delete
    }

    public class ToDoModel
    {
        public int? Id { get; set; }

        public ToDoType Type { get; set; }

        public ToDoStatus Status { get; set; }

        public ToDoDateTime DateTime { get; set; }

        public string Notes { get; set; }
    }

    public class ToDoType
    {
        public int ID { get; set; }

        public string Name { get; set; }
    }

    public class ToDoStatus
    {
        public const string Active = "Active";
        public const string Done = "Done";

        public string ToDoStatusName { get; set; }
    }

    public class ToDoDateTime
    {
        public DateTime ToDoFinalDueDate { get; set; }
    }

    public class ToDoInformationArgs : EventArgs
    {
        public ToDoInformationArgs(ToDoOperationsEnum operation, ToDoModel toDo)
        {
            ToDoOperationsEnum = operation;
            ToDoModel = toDo;
        }

        public ToDoOperationsEnum ToDoOperationsEnum { get; private set; }

        public ToDoModel ToDoModel { get; private set; }
    }
}

namespace ToDoCenter.ViewModel
{
    public interface IToDoRequest
    {
        IEnumerable<ToDoModel> GetAllToDo();
    }

    public interface IToDoActionEvents
    {
        event EventHandler<ToDoInformationArgs> ToDoChanged;
    }

    public static class ToDoCenterFactory
    {
        private static readonly ToDoActionEvents _events = new ToDoActionEvents();

        public static IToDoRequest GetToDoRequest()
        {
            return new ToDoRequest();
        }

        /// <summary>
        /// The one source of the To Do center's change events.
        /// </summary>
        public static IToDoActionEvents GetToDoActionEvents()
        {
            return _events;
        }
    }

    public class ToDoActionEvents : IToDoActionEvents
    {
        public event EventHandler<ToDoInformationArgs> ToDoChanged;

        /// <summary>
        /// Called by the To Do center once it has saved a change.
        /// </summary>
        public void OnToDoChanged(ToDoOperationsEnum operation, ToDoModel toDo)
        {
            ToDoChanged?.Invoke(this, new ToDoInformationArgs(operation, toDo));
        }
    }

    class ToDoRequest : IToDoRequest
    {
        [DllImport("FeaturesBridge.DLL")]
        private static extern string GetDBConnectionString();

        public IEnumerable<ToDoModel> GetAllToDo()
        {
            var toDos = new List<ToDoModel>();
            using (var connection = new SAConnection(GetDBConnectionString()))
            {
                connection.Open();
                using (SACommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT todo_id, type_id, type_name, status_name, due_date, notes FROM abmc_todo ORDER BY due_date";
                    using (IDataReader reader = command.ExecuteReader(CommandBehavior.Default))
                    {
                        while (reader.Read())
                        {
                            toDos.Add(new ToDoModel
                            {
                                Id = Convert.ToInt32(reader[0]),
                                Type = new ToDoType { ID = Convert.ToInt32(reader[1]), Name = Convert.ToString(reader[2]) },
                                Status = new ToDoStatus { ToDoStatusName = Convert.ToString(reader[3]) },
                                DateTime = new ToDoDateTime { ToDoFinalDueDate = Convert.ToDateTime(reader[4]) },
                                Notes = Convert.ToString(reader[5])
                            });
                        }
                    }
                }
            }
            return toDos;
        }
    }
}
