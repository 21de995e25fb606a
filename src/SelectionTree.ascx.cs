/*
 * Drives a DevExpress drop-down that hosts a tree list, from which the user picks departments,
 * employees, cost centers, warning targets, sector movements or canteen plates, depending on Type.
 * OnInit handles first loads and Page_Load handles postbacks: each sets focus or checkbox
 * behavior, binds the data source and wires the client names and CloseUp event. PreRender then
 * emits the JavaScript that copies node names into the drop-down text. Tree lists are built lazily
 * from the session's logic object and cached in its EmployeeDetails, so later requests reuse them.
 * Public setters select or focus nodes by Id and write the joined names into the text, and getters
 * read the selection back as TreeDto data.
 */
using DevExpress.Web.ASPxTreeList;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils.Enums;
using DevExpress.Web;

public partial class SelectionTree : System.Web.UI.UserControl
{
    #region PROPS

    /// <summary>
    /// Chooses which list SetTreeDataSource binds; for TaskManagement this control binds no data
    /// source at all.
    /// </summary>
    public TreeType Type { get; set; }
    /// <summary>
    /// Switches between single-node focus and multi-node checkbox selection; ConfigureTreeBehavior,
    /// the CloseUp handler and the PreRender script all branch on it, so it must already be set
    /// when OnInit runs.
    /// </summary>
    public bool AllowFocusedNode { get; set; }
    /// <summary>
    /// When false, CheckSelectedEmployeesTree clears the tree instead of restoring the session's
    /// saved employee selection.
    /// </summary>
    public bool SelectEmployeesFromFilter { get; set; } = true;
    /// <summary>
    /// When true, the session employee selection is neither restored by CheckSelectedEmployeesTree
    /// nor saved by ddNodes_TextChanged.
    /// </summary>
    public bool TreeFromEmployeesDepartments { get; set; }
    /// <summary>
    /// Same opt-out as TreeFromEmployeesDepartments, for trees whose selection is set through
    /// SetCustomSelection.
    /// </summary>
    public bool CustomSelection { get; set; }
    /// <summary>
    /// Appends ASPxButtonConsult.DoClick() to the CloseUp handler, so a client object by that name
    /// is expected on the page.
    /// </summary>
    public bool TriggerButtonOnCloseUp { get; set; }
    /// <summary>
    /// Read from the session on each access; it is null when the session holds no logic, which the
    /// lifecycle handlers check before touching the tree.
    /// </summary>
    public TimeLogic.TimeTrack TimeTrackLogic => (TimeLogic.TimeTrack)Session["timeTrackLogic"];
    /// <summary>
    /// The three client names are suffixed with the control ID, so several instances on one page
    /// get separate JavaScript objects and functions.
    /// </summary>
    protected string ClientInstanceName { get; set; }
    protected string TreeClientInstanceName { get; set; }
    protected string TreeUpdateScript { get; set; }
    /// <summary>
    /// The tree list lives inside the drop-down's template, so it is found with FindControl on
    /// every access; it is null when the template has no TreeDeps control.
    /// </summary>
    public ASPxTreeList TreeDeps => ddNodes.FindControl("TreeDeps") as ASPxTreeList;
    public ASPxDropDownEdit DdNodes => ddNodes;

    #endregion

    /// <summary>
    /// Client names are assigned before the IsPostBack check, so PreRender, which runs on every
    /// request, always has them.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        ClientInstanceName = "ddNodes_" + ID;
        TreeClientInstanceName = "TreeDeps_" + ID; // Nome do TreeList
        TreeUpdateScript = "UpdateText_" + ID;  // Nome da função para atualizar o texto

        // Only first loads are set up here; postbacks are handled in Page_Load, so the setup runs
        // once per request.
        if (!IsPostBack)
        {
            // Without session logic or the tree control, all setup is skipped and the tree stays
            // unbound.
            if (TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null || TreeDeps == null) return;

            ConfigureTreeBehavior();

            // TaskManagement trees get no data source here.
            if (Type != TreeType.TaskManagement)
            {
                SetTreeDataSource();
            }

            InitializeClientScripts();
            // The saved selection is restored only on first load; Page_Load does not call this.
            CheckInitialSelection();
        }

    }

    /// <summary>
    /// Builds the client script: a per-instance function that writes a value into the drop-down
    /// text, plus handlers that refresh that text when the focused node changes (focus mode) or
    /// when the selection changes. In selection mode the refresh is debounced: each
    /// SelectionChanged clears and restarts a 250 ms timer, so three clicks 100 ms apart produce a
    /// single GetSelectedNodeValues call, 250 ms after the last click.
    /// </summary>
    protected void Page_PreRender(object sender, EventArgs e)
    {
        // Registra a função de atualização do texto
        string script = $@"
            function {TreeUpdateScript}(value) {{
                {ClientInstanceName}.SetText(value);
            }}
        ";

        // Código para atualizar o texto ao focar o nó
        script += AllowFocusedNode
            ? $@"
            var timeoutId;
        
            function updateTextOnFocus() {{
                if (typeof {TreeClientInstanceName} !== 'undefined') {{
                    var key = {TreeClientInstanceName}.GetFocusedNodeKey();
                    {TreeClientInstanceName}.GetNodeValues(key, 'name', function(value) {{
                        {ClientInstanceName}.SetText(value);
                    }});
                }}
            }}

            function delayedUpdateText() {{
                updateTextOnFocus();
            }}

            function attachEventHandlers() {{
                if (typeof {TreeClientInstanceName} !== 'undefined') {{
                    {TreeClientInstanceName}.FocusedNodeChanged.RemoveHandler(delayedUpdateText);
                    {TreeClientInstanceName}.FocusedNodeChanged.AddHandler(function(s, e) {{
                        delayedUpdateText();
                    }});
                }}
            }}
        "

            // Código para atualizar o texto ao selecionar o nó
            : $@"
            var timeoutId;

            function updateTextOnSelection() {{
                if (typeof {TreeClientInstanceName} !== 'undefined') {{
                    {TreeClientInstanceName}.GetSelectedNodeValues('name', function(value) {{
                        {ClientInstanceName}.SetText(value);
                    }});
                }}
            }}

            function delayedUpdateText() {{
                if (timeoutId) {{
                    clearTimeout(timeoutId);
                }}
                timeoutId = setTimeout(updateTextOnSelection, 250);
            }}

            function attachEventHandlers() {{
                if (typeof {TreeClientInstanceName} !== 'undefined') {{
                    {TreeClientInstanceName}.SelectionChanged.RemoveHandler(delayedUpdateText);
                    {TreeClientInstanceName}.SelectionChanged.AddHandler(function(s, e) {{
                        delayedUpdateText();
                    }});
                }}
            }}
        ";

        // Registra a função de eventos para ser executada após postbacks
        script += @"
            // Garante que os eventos sejam reaplicados após postbacks
            document.addEventListener('DOMContentLoaded', function () {{
                attachEventHandlers();
            }});

            // Para AJAX Postbacks do DevExpress
            Sys.WebForms.PageRequestManager.getInstance().add_endRequest(function () {{
                attachEventHandlers();
            }});
        ";

        // The script is registered on every request: a full postback renders the page anew and
        // needs it again; the attachEventHandlers hooks for DOMContentLoaded and the AJAX
        // endRequest reattach the handlers.
        ScriptManager.RegisterStartupScript(this, GetType(), "TreeUpdateScript_" + ID, script, true);
    }



    /// <summary>
    /// Repeats OnInit's setup on postbacks, because the code-assigned DataSource is not kept
    /// between requests. CheckInitialSelection is not called here, so a postback never replaces the
    /// user's selection with the session list.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            if (TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null || TreeDeps == null) return;

            ConfigureTreeBehavior();

            if (Type != TreeType.TaskManagement)
            {
                SetTreeDataSource();
            }

            InitializeClientScripts();
        }
    }

    /// <summary>
    /// Applies the per-instance client names that the PreRender script refers to, then sets
    /// CloseUp: when the drop-down closes, the focused node's name (focus mode) or the names of the
    /// selected nodes are passed to the UpdateText function, which writes them into the drop-down
    /// text.
    /// </summary>
    private void InitializeClientScripts()
    {
        DdNodes.ClientInstanceName = ClientInstanceName;
        TreeDeps.ClientInstanceName = TreeClientInstanceName;

        // Configuração do evento CloseUp
        ddNodes.ClientSideEvents.CloseUp = AllowFocusedNode
            ? $@"function(s, e) {{ var key = {TreeClientInstanceName}.GetFocusedNodeKey(); {TreeClientInstanceName}.GetNodeValues(key, 'name', {TreeUpdateScript}); {(TriggerButtonOnCloseUp ? "ASPxButtonConsult.DoClick();" : "")} }}"
            : $@"function(s, e) {{ {TreeClientInstanceName}.GetSelectedNodeValues('name', {TreeUpdateScript}); {(TriggerButtonOnCloseUp ? "ASPxButtonConsult.DoClick();" : "")} }}";
    }

    /// <summary>
    /// The two modes are exclusive. With focus on, checkboxes, select-all and recursive selection
    /// are off; with focus off, all three are on, and recursive selection means checking a
    /// department also checks its descendants.
    /// </summary>
    private void ConfigureTreeBehavior()
    {
        TreeDeps.SettingsBehavior.AllowFocusedNode = AllowFocusedNode;
        TreeDeps.SettingsSelection.AllowSelectAll = !AllowFocusedNode;
        TreeDeps.SettingsSelection.Enabled = !AllowFocusedNode;
        TreeDeps.SettingsSelection.Recursive = !AllowFocusedNode;
    }

    /// <summary>
    /// The first four types bind lists already held in EmployeeDetails; the rest go through getters
    /// that build and cache their lists on first use. A Type with no case leaves DataSource as it
    /// was before DataBind.
    /// </summary>
    private void SetTreeDataSource()
    {
        switch (Type)
        {
            case TreeType.Departments:
                TreeDeps.DataSource = TimeTrackLogic.Logic.EmployeeDetails.TreeDepartmentsList;
                break;
            case TreeType.DepartmentsEmployees:
                {
                    TreeDeps.DataSource = TimeTrackLogic.Logic.EmployeeDetails.TreeDepartmentsEmployeesList;
                }
                break;
            case TreeType.CostCenters:
                TreeDeps.DataSource = TimeTrackLogic.Logic.EmployeeDetails.TreeCostCenterList;
                break;
            case TreeType.CostCentersTasks:
                TreeDeps.DataSource = TimeTrackLogic.Logic.EmployeeDetails.TreeCostCenterTasksList;
                break;
            case TreeType.WarningsEmployees:
                TreeDeps.DataSource = GetWarningsEmployeesDataSource();
                break;
            case TreeType.SectorsMovements:
                TreeDeps.DataSource = GetSectorsMovementsDataSource();
                break;
            case TreeType.CanteenPlatesType:
                TreeDeps.DataSource = GetCanteenPlatesTypeDataSource();
                break;
            case TreeType.CanteenPlates:
                TreeDeps.DataSource = GetCanteenPlatesDataSource();
                break;
            case TreeType.DepartmentsEmployeesAll:
                TreeDeps.DataSource = GetDepartmentsEmployeesAllDataSource();
                break;
            case TreeType.DepartmentsEmployeesOfTheDepartment:
                TreeDeps.DataSource = GetDepartmentsEmployeesOfTheDepartmentDataSource();
                break;
        }

        TreeDeps.DataBind();
    }

    #region Getters
    /// <summary>
    /// With AllowToSendWarningsToAll on, the tree shows every employee through
    /// TreeDepartmentsEmployeesAllList, the same cache DepartmentsEmployeesAll uses; otherwise it
    /// reuses the ordinary departments-employees list.
    /// </summary>
    private List<TreeDto> GetWarningsEmployeesDataSource()
    {
        if (TimeTrackLogic.Logic.Parameters.ParametersDto.AllowToSendWarningsToAll)
        {
            if (TimeTrackLogic.Logic.EmployeeDetails.TreeDepartmentsEmployeesAllList == null) InitializeTreeDepartmentEmployeesAll();

            return TimeTrackLogic.Logic.EmployeeDetails.TreeDepartmentsEmployeesAllList;
        }

        return TimeTrackLogic.Logic.EmployeeDetails.TreeDepartmentsEmployeesList;
    }

    /// <summary>
    /// Each getter below builds its list only when the EmployeeDetails field is null. Because that
    /// object lives in the session, the list is reused on later requests, and an empty list is
    /// cached as well, since it is not null.
    /// </summary>
    private List<TreeDto> GetSectorsMovementsDataSource()
    {
        if (TimeTrackLogic.Logic.EmployeeDetails.TreeSectorsMovementsList == null) InitializeSectorsMovementsDataSource();

        return TimeTrackLogic.Logic.EmployeeDetails.TreeSectorsMovementsList;
    }

    private List<TreeDto> GetCanteenPlatesTypeDataSource()
    {
        if (TimeTrackLogic.Logic.EmployeeDetails.TreeCanteenPlatesTypeList == null) InitializeCanteenPlatesTypeDataSource();

        return TimeTrackLogic.Logic.EmployeeDetails.TreeCanteenPlatesTypeList;
    }

    private List<TreeDto> GetCanteenPlatesDataSource()
    {
        if (TimeTrackLogic.Logic.EmployeeDetails.TreeCanteenPlatesList == null) InitializeCanteenPlatesDataSource();

        return TimeTrackLogic.Logic.EmployeeDetails.TreeCanteenPlatesList;
    }

    private List<TreeDto> GetDepartmentsEmployeesAllDataSource()
    {
        if (TimeTrackLogic.Logic.EmployeeDetails.TreeDepartmentsEmployeesAllList == null) InitializeTreeDepartmentEmployeesAll();

        return TimeTrackLogic.Logic.EmployeeDetails.TreeDepartmentsEmployeesAllList;
    }

    private List<TreeDto> GetDepartmentsEmployeesOfTheDepartmentDataSource()
    {
        if (TimeTrackLogic.Logic.EmployeeDetails.TreeDepartmentsEmployeesOfTheDepartmentList == null) InitializeEmployeesOfTheDepartment();

        return TimeTrackLogic.Logic.EmployeeDetails.TreeDepartmentsEmployeesOfTheDepartmentList;
    }
    #endregion

    #region Initialize
    /// <summary>
    /// Builds a flat list linked by FatherId. First comes a root keyed Oids.idDepartment, named
    /// CompanyName or Resx.AllM when that is empty. Every other department follows under its
    /// IdFather, then one employee node per row under its idDepartment, with FatherName taken from
    /// the department column for use in reports.
    /// </summary>
    private void InitializeTreeDepartmentEmployeesAll()
    {
        var employees = TimeTrackLogic.Logic.DbMethods.getAllEmployeesDetails("4a4ba34f-3395-4544-843c-db227dd9c1fb", false, false);
        List<TreeDto> treeDto = new List<TreeDto>()
        {
            new TreeDto{Id = Oids.idDepartment, FatherId = null, Number = "", Name = string.IsNullOrEmpty(TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName) ? Resx.AllM : TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName, Type = TreeChildType.Department }
        };

        foreach (var department in TimeTrackLogic.Logic.EmployeeDetails.DepartmentList)
        {
            // The root department was already added with a null FatherId, so it is skipped here to
            // avoid a second node with the same key.
            if (department.IdDepartment != Oids.idDepartment)
                treeDto.Add(new TreeDto { Id = department.IdDepartment, FatherId = department.IdFather, Number = department.Code, Name = department.Name, Type = TreeChildType.Department });
        }

        // Guid.Parse throws on an empty or malformed idEmployees or idDepartment, which aborts the
        // build and leaves the cached list null, so the next request tries again.
        foreach (DataRow employee in employees.Rows)
        {
            treeDto.Add(new TreeDto
            {
                Id = Guid.Parse(employee["idEmployees"].ToString()),
                FatherId = Guid.Parse(employee["idDepartment"].ToString()),
                Number = employee["number"].ToString(),
                Name = employee["name"].ToString(),
                Type = TreeChildType.Employee,
                RhNumber = employee["rhEmployeeNumber"].ToString(),
                FatherName = employee["department"].ToString(),
            });
        }
        
        TimeTrackLogic.Logic.EmployeeDetails.TreeDepartmentsEmployeesAllList = treeDto;
    }

    /// <summary>
    /// Filters by role. Admins pass two empty strings; a role with OnlyIsDataBool passes the user's
    /// own employee id; any other role passes DepartmentIds. For non-admins exactly one of the two
    /// filters is filled.
    /// </summary>
    private void InitializeSectorsMovementsDataSource()
    {
        var idDepartment = "";
        var idEmployee = "";
        if (!TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin)
        {
            if (TimeTrackLogic.Logic.EmployeeDetails.Role.OnlyIsDataBool)
                idEmployee = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdEmployees.ToString();
            else
                idDepartment = TimeTrackLogic.Logic.EmployeeDetails.DepartmentIds;
        }

        var employees = TimeTrackLogic.Logic.DbMethods.GetEmployeesBySectorAvailable(idDepartment, idEmployee);


        // Unlike the all-employees tree, the root here is always named Resx.AllM, whatever the
        // company name.
        List<TreeDto> treeDto = new List<TreeDto>()
        {
            new TreeDto{Id = Oids.idDepartment, FatherId = null, Number = "", Name = Resx.AllM, Type = TreeChildType.Department }
        };

        foreach (var department in TimeTrackLogic.Logic.EmployeeDetails.DepartmentList)
        {
            if (department.IdDepartment != Oids.idDepartment)
                treeDto.Add(new TreeDto { Id = department.IdDepartment, FatherId = department.IdFather, Number = department.Code, Name = department.Name, Type = TreeChildType.Department});
        }

        // FatherName is left empty, so GetSelectedNodesReport returns a blank DepartmentName for
        // employees picked from this tree.
        foreach (DataRow employee in employees.Rows)
        {
            treeDto.Add(new TreeDto 
            { 
                Id = Guid.Parse(employee["idEmployees"].ToString()), 
                FatherId = Guid.Parse(employee["idDepartment"].ToString()),
                Number = employee["number"].ToString(),
                Name = employee["name"].ToString(),
                Type = TreeChildType.Employee,
                RhNumber = employee["rhEmployeeNumber"].ToString(),
                FatherName = string.Empty
            });
        }

        TimeTrackLogic.Logic.EmployeeDetails.TreeSectorsMovementsList = treeDto;
    }

    /// <summary>
    /// Root keyed Oids.idCanteenPlatesType, then one node per plate-type row under its idFather; a
    /// DBNull idFather gives a null FatherId.
    /// </summary>
    private void InitializeCanteenPlatesTypeDataSource()
    {
        DataTable table = TimeTrackLogic.Logic.DbMethods.GetCanteenPlatesType();

        List<TreeDto> treeDto = new List<TreeDto>
        {
            new TreeDto { Id = Oids.idCanteenPlatesType, FatherId = null, Number = "", Name = Resx.AllM, Type = TreeChildType.CanteenPlateType }
        };

        foreach (DataRow row in table.Rows)
        {
            var id = row["id"].ToString();

            // The id is compared as its raw string, so only an exact, case-sensitive match is
            // skipped.
            if (id != "f218c7c4-a0dc-44e6-9b59-e14d0fc546f0")
            {
                treeDto.Add(new TreeDto
                {
                    Id = Guid.Parse(id),
                    FatherId = row["idFather"] != DBNull.Value ? (Guid?)Guid.Parse(row["idFather"].ToString()) : null,
                    Number = "",
                    Name = row["name"].ToString(),
                    Type = TreeChildType.CanteenPlateType
                });
            }
        }

        TimeTrackLogic.Logic.EmployeeDetails.TreeCanteenPlatesTypeList = treeDto;
    }

    /// <summary>
    /// Builds the same plate-type nodes as the types tree, then hangs each plate under its
    /// idCanteenPlatesType, so types form the branches and plates (Type CanteenPlate) the leaves. A
    /// plate with a DBNull type id makes Guid.Parse throw and leaves the cache null.
    /// </summary>
    private void InitializeCanteenPlatesDataSource()
    {
        DataTable canteenPlateType = TimeTrackLogic.Logic.DbMethods.GetCanteenPlatesType();
        DataTable canteenPlates = TimeTrackLogic.Logic.DbMethods.GetCanteenPlates();


        List<TreeDto> treeDto = new List<TreeDto>
        {
            new TreeDto { Id = Oids.idCanteenPlatesType, FatherId = null, Number = "", Name = Resx.AllM, Type = TreeChildType.CanteenPlateType }
        };

        foreach (DataRow row in canteenPlateType.Rows)
        {
            var id = row["id"].ToString();

            if (id != "f218c7c4-a0dc-44e6-9b59-e14d0fc546f0")
            {
                treeDto.Add(new TreeDto
                {
                    Id = Guid.Parse(id),
                    FatherId = row["idFather"] != DBNull.Value ? (Guid?)Guid.Parse(row["idFather"].ToString()) : null,
                    Number = "",
                    Name = row["name"].ToString(),
                    Type = TreeChildType.CanteenPlateType
                });
            }
        }

        foreach (DataRow row in canteenPlates.Rows)
        {
            treeDto.Add(new TreeDto
            {
                Id = Guid.Parse(row["id"].ToString()),
                FatherId = Guid.Parse(row["idCanteenPlatesType"].ToString()),
                Number = "",
                Name = row["name"].ToString(),
                Type = TreeChildType.CanteenPlate
            });
        }

        TimeTrackLogic.Logic.EmployeeDetails.TreeCanteenPlatesList = treeDto;
    }


    /// <summary>
    /// Two-level tree: a root keyed by the user's own department and named Resx.AllM, with
    /// employees directly beneath it. Admins get all of EmployeeEnabledList, each placed under the
    /// user's department whatever their own department; others get the rows of
    /// GetEmployeesFromSameDepartment.
    /// </summary>
    private void InitializeEmployeesOfTheDepartment()
    {
        List<TreeDto> treeDto = new List<TreeDto>()
        {
            new TreeDto { Id = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdDepartment, FatherId = null, Number = "", Name = Resx.AllM, Type = TreeChildType.Department }
        };

        if (TimeTrackLogic.Logic.EmployeeDetails.Role.IsAdmin)
        {
            foreach (var employee in TimeTrackLogic.Logic.EmployeeDetails.EmployeeEnabledList)
            {
                treeDto.Add(new TreeDto
                {
                    Id = employee.IdEmployees,
                    FatherId = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdDepartment,
                    Number = employee.Number.ToString(),
                    Name = employee.Name,
                    Type = TreeChildType.Employee
                });
            }
        }
        else
        {
            var dt = TimeTrackLogic.Logic.DbMethods.GetEmployeesFromSameDepartment(TimeTrackLogic.Logic.EmployeeDetails.Employee.IdDepartment.ToString());

            foreach (DataRow row in dt.Rows)
            {
                treeDto.Add(new TreeDto { Id = Guid.Parse(row["idEmployees"].ToString()), FatherId = TimeTrackLogic.Logic.EmployeeDetails.Employee.IdDepartment, Number = row["number"].ToString(), Name = row["name"].ToString(), Type = TreeChildType.Employee });
            }
        }

        TimeTrackLogic.Logic.EmployeeDetails.TreeDepartmentsEmployeesOfTheDepartmentList = treeDto;
    }
    #endregion

    /// <summary>
    /// Only the checkbox departments-employees tree restores a saved selection at first load.
    /// </summary>
    private void CheckInitialSelection()
    {
        if (!AllowFocusedNode && Type == TreeType.DepartmentsEmployees)
        {
            CheckSelectedEmployeesTree();
        }
    }

    /// <summary>
    /// Clears the tree, then reselects the employees that ddNodes_TextChanged stored in the
    /// session, unless a flag opts out or no list is stored. The text uses names from the stored
    /// DTOs, so an Id no longer in the tree still shows its name although nothing gets selected.
    /// </summary>
    public void CheckSelectedEmployeesTree()
    {
        TreeDeps.UnselectAll(false);

        var selectedCCsNames = new List<string>();

        if (!TreeFromEmployeesDepartments && !CustomSelection && SelectEmployeesFromFilter && TimeTrackLogic.Logic.EmployeeDetails.TreeEmployeesSelectedList != null)
            selectedCCsNames = GetSelectedNodesFromList(TimeTrackLogic.Logic.EmployeeDetails.TreeEmployeesSelectedList);

        ddNodes.Text = string.Join(", ", selectedCCsNames);
    }

    /// <summary>
    /// Names come from the tree through SetSelectedNode, so an id that is not found adds an empty
    /// entry: tasks A, missing, B give the text "A, , B".
    /// </summary>
    public void SetTreeFromZoneTaskManagement(List<ZoneTaskManagementDto> costCenters)
    {
        TreeDeps.UnselectAll(false);

        var selectedCCsNames = new List<string>();

        foreach (var cc in costCenters)
        {
            var taskName = SetSelectedNode(cc.IdTaskManagement);
            selectedCCsNames.Add(taskName);
        }
        ddNodes.Text = string.Join(", ", selectedCCsNames);
    }

    /// <summary>
    /// Names come from the DTOs, so they appear in the text even when SetSelectedNode finds no
    /// node.
    /// </summary>
    public void SetTreeFromEmployeesCostCenter(List<CostCenterDto> costCenters)
    {
        TreeDeps.UnselectAll(false);

        var selectedCCsNames = new List<string>();

        foreach (var cc in costCenters)
        {
            SetSelectedNode(cc.IdCostCenter);
            selectedCCsNames.Add(cc.Name);
        }
        ddNodes.Text = string.Join(", ", selectedCCsNames);
    }

    /// <summary>
    /// The root department is labelled with CompanyName. With an empty company name, the
    /// departments root and Sales give the text ", Sales".
    /// </summary>
    public void SetTreeFromEmployeesDepartments(List<DepartmentDto> departments)
    {
        TreeDeps.UnselectAll(false);

        var selectedDepartments = new List<string>();

        foreach (var department in departments)
        {
            SetSelectedNode(department.IdDepartment);
            selectedDepartments.Add(department.IdDepartment == Oids.idDepartment ? TimeTrackLogic.Logic.Parameters.ParametersDto.CompanyName : department.Name);
        }
        ddNodes.Text = string.Join(", ", selectedDepartments);
    }

    /// <summary>
    /// Expects the table to have idDepartment and name columns.
    /// </summary>
    public void SetTreeFromEmployeesDepartments(DataTable dtUserDepartment)
    {
        TreeDeps.UnselectAll(false);

        var selectedDepartments = GetSelectedNodesFromDataTable(dtUserDepartment, "idDepartment", "name");
        ddNodes.Text = string.Join(", ", selectedDepartments);
    }

    /// <summary>
    /// Selects the given nodes without saving them to the session; ddNodes_TextChanged also skips
    /// saving while CustomSelection is set.
    /// </summary>
    public void SetCustomSelection(List<TreeDto> treeCustomEmployeesSelectedList)
    {
        TreeDeps.UnselectAll(false);

        var selectedNodesNames = GetSelectedNodesFromList(treeCustomEmployeesSelectedList);

        ddNodes.Text = string.Join(", ", selectedNodesNames);
    }

    /// <summary>
    /// Selection and names come from each row. A bad id makes Guid.Parse throw after the earlier
    /// rows are already selected, and the drop-down text is left unchanged.
    /// </summary>
    private List<string> GetSelectedNodesFromDataTable(DataTable table, string idColumn, string nameColumn)
    {
        var selectedNodesNames = new List<string>();

        foreach (DataRow row in table.Rows)
        {
            SetSelectedNode(Guid.Parse(row[idColumn].ToString()));
            selectedNodesNames.Add(row[nameColumn].ToString());
        }

        return selectedNodesNames;
    }

    /// <summary>
    /// Names come from the list items, not from the tree, so every item contributes its name
    /// whether or not a node is found.
    /// </summary>
    private List<string> GetSelectedNodesFromList(List<TreeDto> list)
    {
        var selectedNodesNames = new List<string>();

        foreach (var node in list)
        {
            SetSelectedNode(node.Id);
            selectedNodesNames.Add(node.Name);
        }

        return selectedNodesNames;
    }

    /// <summary>
    /// On a postback with changed text, saves the checkbox selection of the departments-employees
    /// tree to the session, which CheckSelectedEmployeesTree restores later. The list is rebuilt
    /// from scratch, and with recursive selection it holds department nodes as well as employees.
    /// </summary>
    protected void ddNodes_TextChanged(object sender, EventArgs e)
    {
        if (TimeTrackLogic == null || TimeTrackLogic.Logic == null || TimeTrackLogic.Logic.EmployeeDetails == null) return;

        if (Type == TreeType.DepartmentsEmployees && !TreeFromEmployeesDepartments && !AllowFocusedNode && !CustomSelection)
        {
            TimeTrackLogic.Logic.EmployeeDetails.TreeEmployeesSelectedList = new List<TreeDto>();
            foreach (var node in TreeDeps.GetSelectedNodes())
                TimeTrackLogic.Logic.EmployeeDetails.TreeEmployeesSelectedList.Add((TreeDto)node.DataItem);
        }
    }

    /// <summary>
    /// Text is read back from FocusedNode after focusing; if the id is absent, neither focus nor
    /// text changes.
    /// </summary>
    public void SetFocusedNode(Guid id)
    {
        TreeListNode node = TreeDeps.FindNodeByFieldValue("Id", id);
        if (node != null)
        {
            node.Focus();  // Foca no nó em vez de selecioná-lo
            ddNodes.Text = ((TreeDto)TreeDeps.FocusedNode.DataItem).Name;
        }
    }

    /// <summary>
    /// Sets the given name even when no node matches, so the text can show an entry that is not
    /// focused.
    /// </summary>
    public void SetFocusedNode(Guid id, string name)
    {
        TreeDeps.FindNodeByFieldValue("Id", id)?.Focus();
        ddNodes.Text = name;
    }

    /// <summary>
    /// Adds to the current selection without clearing it, which is why callers run UnselectAll
    /// first. Returns the node's name, or an empty string when no node has that Id.
    /// </summary>
    public string SetSelectedNode(Guid id)
    {
        TreeListNode node = TreeDeps.FindNodeByFieldValue("Id", id); // Busca o nó pelo ID
        if (node != null)
        {
            node.Selected = true; // Seleciona o nó
            return ((TreeDto)node.DataItem).Name;
        }

        return string.Empty;
    }

    /// <summary>
    /// Null when no node is focused, as in checkbox mode.
    /// </summary>
    public TreeDto GetFocusedNode()
    {
        return TreeDeps.FocusedNode == null ? null : (TreeDto)TreeDeps.FocusedNode.DataItem;
    }

    /// <summary>
    /// Returns department and employee nodes alike, in the order the tree gives them.
    /// </summary>
    public List<Guid> GetSelectedNodes()
    {
        return TreeDeps.GetSelectedNodes().Select(node => ((TreeDto)node.DataItem).Id).ToList();
    }

    /// <summary>
    /// Keeps only employee nodes. A non-numeric Number such as "A12" becomes 0, and a null FatherId
    /// falls back to Oids.idDepartment.
    /// </summary>
    public List<EmployeeReportDto> GetSelectedNodesReport()
    {
        return TreeDeps.GetSelectedNodes().Select(node => (TreeDto)node.DataItem).Where(treeDto => treeDto.Type == TreeChildType.Employee).Select(treeDto => new EmployeeReportDto
        {
            IdEmployees = treeDto.Id,
            Number = int.TryParse(treeDto.Number, out int number) ? number : 0,
            Name = treeDto.Name,
            RhEmployeeNumber = treeDto.RhNumber,
            DepartmentName = treeDto.FatherName,
            IdDepartment = treeDto.FatherId ?? Oids.idDepartment
        }).ToList();
    }

    /// <summary>
    /// Quotes and comma-joins employee ids, so two employees give 'id1', 'id2'. No selected
    /// employees give an empty string, and the as-cast drops nodes whose DataItem is not a TreeDto.
    /// </summary>
    public string GetSelectedIdEmployeesList()
    {
        return string.Join(", ", TreeDeps.GetSelectedNodes()
        .Select(node => node.DataItem as TreeDto)
        .Where(x => x != null && x.Type == TreeChildType.Employee)
        .Select(x => $"'{x.Id}'"));
    }
}
