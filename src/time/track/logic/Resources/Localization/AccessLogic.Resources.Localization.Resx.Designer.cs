namespace time.track.logic.Resources.Localization
{
    using System;

    public partial class Resx
    {
        public static string ThePause
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThePause", resourceCulture), "");
            }
        }
        
        public static string ThePauseThatYouWantToChangeIsSuperimposedOnAnExistingPause
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThePauseThatYouWantToChangeIsSuperimposedOnAnExistingPause", resourceCulture), "");
            }
        }
        
        public static string ThePauseYouWantToAddIsSuperimposedOnAnExisting
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThePauseYouWantToAddIsSuperimposedOnAnExisting", resourceCulture), "");
            }
        }
        
        public static string ThePermissionYouWantToRemoveIsInUse
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThePermissionYouWantToRemoveIsInUse", resourceCulture), "");
            }
        }
        
        public static string ThePortHasToBeANumber
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThePortHasToBeANumber", resourceCulture), "");
            }
        }
        
        public static string TheRangeStartTimeCanNotBeEqualToTheEndTime
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheRangeStartTimeCanNotBeEqualToTheEndTime", resourceCulture), "");
            }
        }
        
        public static string TheRangeYouEnteredIsNotCorrect
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheRangeYouEnteredIsNotCorrect", resourceCulture), "");
            }
        }
        
        public static string TheRangeYouEnteredIsNotValid
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheRangeYouEnteredIsNotValid", resourceCulture), "");
            }
        }
        
        public static string ThereAbsencesWillBeUpdatedInPhcDoYouWantContinue
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAbsencesWillBeUpdatedInPhcDoYouWantContinue", resourceCulture), "");
            }
        }
        
        public static string ThereAre
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAre", resourceCulture), "");
            }
        }
        
        public static string ThereAreAbsencesTypesInPhcThatWillBeChangedYouWantToContinue
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreAbsencesTypesInPhcThatWillBeChangedYouWantToContinue", resourceCulture), "");
            }
        }
        
        public static string ThereAreAlreadyAMonthlyBasisSelectedForThisProfile
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreAlreadyAMonthlyBasisSelectedForThisProfile", resourceCulture), "");
            }
        }
        
        public static string ThereAreAlreadyEmployeesInTheTimeTrackWithTheSameNumberOfThoseWhoWereSelectedNifYouContinueTheDataInTimeTrackWillBeReplacedDoYouWantToProceed
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreAlreadyEmployeesInTheTimeTrackWithTheSameNumberOfThoseWhoWereSelectedNifYouContinueTheDataInTimeTrackWillBeReplacedDoYouWantToProceed", resourceCulture), "");
            }
        }
        
        public static string ThereAreAlreadyEmployeesWithTheSameNumberIfYouKeepTheDataWillBeReplacedDoYouWantContinue
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreAlreadyEmployeesWithTheSameNumberIfYouKeepTheDataWillBeReplacedDoYouWantContinue", resourceCulture), "");
            }
        }
        
        public static string ThereAreAlreadyHolidaysInThisTimePeriodForTheEmployeeNumber
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreAlreadyHolidaysInThisTimePeriodForTheEmployeeNumber", resourceCulture), "");
            }
        }
        
        public static string ThereAreAlreadyPlansDiariesAddedWithTheSameNameWillContinueToLoseHistoryWantToContinue
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreAlreadyPlansDiariesAddedWithTheSameNameWillContinueToLoseHistoryWantToContinue", resourceCulture), "");
            }
        }
        
        public static string ThereAreAlreadyUsersAddedWithTheNextNumbers
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreAlreadyUsersAddedWithTheNextNumbers", resourceCulture), "");
            }
        }
        
        public static string ThereAreAlreadyUsersAddedWithTheSameNumberTheyContinueToBeReplacedDoYouWanContinue
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreAlreadyUsersAddedWithTheSameNumberTheyContinueToBeReplacedDoYouWanContinue", resourceCulture), "");
            }
        }
        
        public static string ThereAreAlreadyYearWorkPlans
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreAlreadyYearWorkPlans", resourceCulture), "");
            }
        }
        
        public static string ThereAreAssociatedWithThisUserGroupWhoAreInactive
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreAssociatedWithThisUserGroupWhoAreInactive", resourceCulture), "");
            }
        }
        
        public static string ThereAreEmployeesAlreadyAddedWithTheSameNumberTheyContinueToBeReplacedYouWantToContinue
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreEmployeesAlreadyAddedWithTheSameNumberTheyContinueToBeReplacedYouWantToContinue", resourceCulture), "");
            }
        }
        
        public static string ThereAreEmployeesAssociatedWithThisServiceYouAreSureThatYouWantToDeleteIt
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreEmployeesAssociatedWithThisServiceYouAreSureThatYouWantToDeleteIt", resourceCulture), "");
            }
        }
        
        public static string ThereAreEmployeesWithIncompleteMovsWantContinue
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreEmployeesWithIncompleteMovsWantContinue", resourceCulture), "");
            }
        }
        
        public static string ThereAreEmployeesWithVacationForApproving
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreEmployeesWithVacationForApproving", resourceCulture), "");
            }
        }
        
        public static string ThereAreFaultsInThisTimePeriodForTheEmployeeNumber
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreFaultsInThisTimePeriodForTheEmployeeNumber", resourceCulture), "");
            }
        }
        
        public static string ThereAreNoAlerts
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreNoAlerts", resourceCulture), "");
            }
        }
        
        public static string ThereAreNoCardsToAssociate
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreNoCardsToAssociate", resourceCulture), "");
            }
        }
        
        public static string ThereAreNoCardsToDisassociate
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreNoCardsToDisassociate", resourceCulture), "");
            }
        }
        
        public static string ThereAreNoDatabaseConnection
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreNoDatabaseConnection", resourceCulture), "");
            }
        }
        
        public static string ThereAreNoDataToSynchronize
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreNoDataToSynchronize", resourceCulture), "");
            }
        }
        
        public static string ThereAreNoDepartmentsToSynchronizeNuseTheRefreshButton
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreNoDepartmentsToSynchronizeNuseTheRefreshButton", resourceCulture), "");
            }
        }
        
        public static string ThereAreNoDevicesConnectedToTheApplication
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreNoDevicesConnectedToTheApplication", resourceCulture), "");
            }
        }
        
        public static string ThereAreNoEmployeeScalesToSynchronizeUseTheRefreshButton
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreNoEmployeeScalesToSynchronizeUseTheRefreshButton", resourceCulture), "");
            }
        }
        
        public static string ThereAreNoEmployeesToDelete
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreNoEmployeesToDelete", resourceCulture), "");
            }
        }
        
        public static string ThereAreNoExchangese
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreNoExchangese", resourceCulture), "");
            }
        }
        
        public static string ThereAreNoMachines
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreNoMachines", resourceCulture), "");
            }
        }
        
        public static string ThereAreNoPlansToImportDiariesPleaseViewTheFirst
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreNoPlansToImportDiariesPleaseViewTheFirst", resourceCulture), "");
            }
        }
        
        public static string ThereAreNoPlansToImportWorkPleaseViewTheFirst
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreNoPlansToImportWorkPleaseViewTheFirst", resourceCulture), "");
            }
        }
        
        public static string ThereAreNoSyncDepartmentsUseTheUpdateButton
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreNoSyncDepartmentsUseTheUpdateButton", resourceCulture), "");
            }
        }
        
        public static string ThereAreNoSyncSchedulesUseTheUpdateButton
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreNoSyncSchedulesUseTheUpdateButton", resourceCulture), "");
            }
        }
        
        public static string ThereAreNotAddedToTheEmployeeApplicationAddThemOrElemineThemFromTheList
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreNotAddedToTheEmployeeApplicationAddThemOrElemineThemFromTheList", resourceCulture), "");
            }
        }
        
        public static string ThereAreNoTasks
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreNoTasks", resourceCulture), "");
            }
        }
        
        public static string ThereAreNoUsersToSynchronizeNuseTheRefreshButton
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreNoUsersToSynchronizeNuseTheRefreshButton", resourceCulture), "");
            }
        }
        
        public static string ThereAreNoVacationsToSynchronizeUseTheRefreshButton
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreNoVacationsToSynchronizeUseTheRefreshButton", resourceCulture), "");
            }
        }
        
        public static string ThereAreNoWarnings
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreNoWarnings", resourceCulture), "");
            }
        }
        
        public static string ThereAreNoWorkCodesToDelete
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreNoWorkCodesToDelete", resourceCulture), "");
            }
        }
        
        public static string ThereArentDataToGenerateTheReport
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereArentDataToGenerateTheReport", resourceCulture), "");
            }
        }
        
        public static string ThereArentEmployeesToSynchronizeUseTheRefreshButton
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereArentEmployeesToSynchronizeUseTheRefreshButton", resourceCulture), "");
            }
        }
        
        public static string ThereArentSchedulesToAddUseRefreshButton
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereArentSchedulesToAddUseRefreshButton", resourceCulture), "");
            }
        }
        
        public static string ThereArentUsersInTheSelectedTerminal
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereArentUsersInTheSelectedTerminal", resourceCulture), "");
            }
        }
        
        public static string ThereArentUsersToEliminate
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereArentUsersToEliminate", resourceCulture), "");
            }
        }
        
        public static string ThereArentUsersToImportPleaseViewTheFirst
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereArentUsersToImportPleaseViewTheFirst", resourceCulture), "");
            }
        }
        
        public static string ThereArentUsersToSynchronizeUseTheRefreshButton
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereArentUsersToSynchronizeUseTheRefreshButton", resourceCulture), "");
            }
        }
        
        public static string ThereAreOfficialsInTimeTrackWithTheSameNumberIfTheDataContinueToTimeTrackSeramReplacedWantToContinue
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreOfficialsInTimeTrackWithTheSameNumberIfTheDataContinueToTimeTrackSeramReplacedWantToContinue", resourceCulture), "");
            }
        }
        
        public static string ThereAreOvertimeInPhcWillBeUpdatedWantToContinue
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreOvertimeInPhcWillBeUpdatedWantToContinue", resourceCulture), "");
            }
        }
        
        public static string ThereAreOvertimeTypesInPhcThatWillBeChangedYouWantToContinue
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreOvertimeTypesInPhcThatWillBeChangedYouWantToContinue", resourceCulture), "");
            }
        }
        
        public static string ThereAreProblemsConnectingToAccessMonitor
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreProblemsConnectingToAccessMonitor", resourceCulture), "");
            }
        }
        
        public static string ThereAreProblemsConnectingToDatabasePleaseTryAgain
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreProblemsConnectingToDatabasePleaseTryAgain", resourceCulture), "");
            }
        }
        
        public static string ThereAreProblemsConnectingToTheDatabasePleaseTryAgainLater
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreProblemsConnectingToTheDatabasePleaseTryAgainLater", resourceCulture), "");
            }
        }
        
        public static string ThereAreRecordsThatHaveNotBeenApprovedBecauseTheyRequireAnotherApproval
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreRecordsThatHaveNotBeenApprovedBecauseTheyRequireAnotherApproval", resourceCulture), "");
            }
        }
        
        public static string ThereAreSelectedUsersThatDontExistInAccessTrackDoYouWantToAdded
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreSelectedUsersThatDontExistInAccessTrackDoYouWantToAdded", resourceCulture), "");
            }
        }
        
        public static string ThereAreSomeProblemsRegardingTheDatabaseConnection
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreSomeProblemsRegardingTheDatabaseConnection", resourceCulture), "");
            }
        }
        
        public static string ThereAreTenantsSubscribedToThisEdition
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreTenantsSubscribedToThisEdition", resourceCulture), "");
            }
        }
        
        public static string ThereAreTimesThisMonth
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreTimesThisMonth", resourceCulture), "");
            }
        }
        
        public static string ThereAreVacationDaysThatWereNotSavedBecauseTheyHaveNotAssociatedSchedule
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereAreVacationDaysThatWereNotSavedBecauseTheyHaveNotAssociatedSchedule", resourceCulture), "");
            }
        }
        
        public static string TheReasonOfTheAbsenceCannotBeDeletedBecauseItIsBeingUsed
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheReasonOfTheAbsenceCannotBeDeletedBecauseItIsBeingUsed", resourceCulture), "");
            }
        }
        
        public static string ThereIsAlreadyACodeLikeTheOneYouWantToAddPleaseChangeIt
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereIsAlreadyACodeLikeTheOneYouWantToAddPleaseChangeIt", resourceCulture), "");
            }
        }
        
        public static string ThereIsAlreadyAMarkedShiftForThatDay
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereIsAlreadyAMarkedShiftForThatDay", resourceCulture), "");
            }
        }
        
        public static string ThereIsAlreadyAMotionOnThatDate
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereIsAlreadyAMotionOnThatDate", resourceCulture), "");
            }
        }
        
        public static string ThereIsAlreadyAnEmployeeWithTheQrcodeEntered
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereIsAlreadyAnEmployeeWithTheQrcodeEntered", resourceCulture), "");
            }
        }
        
        public static string ThereIsAlreadyARegisteredUserInTerminal
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereIsAlreadyARegisteredUserInTerminal", resourceCulture), "");
            }
        }
        
        public static string ThereIsAlreadyARegisteredVisitorToTheTerminal
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereIsAlreadyARegisteredVisitorToTheTerminal", resourceCulture), "");
            }
        }
        
        public static string ThereIsAlreadyAReservationForTheChosenPeriod
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereIsAlreadyAReservationForTheChosenPeriod", resourceCulture), "");
            }
        }
        
        public static string ThereIsANewSoftwareVersion
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereIsANewSoftwareVersion", resourceCulture), "");
            }
        }
        
        public static string ThereIsNoConnectionToAccessMonitor
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereIsNoConnectionToAccessMonitor", resourceCulture), "");
            }
        }
        
        public static string ThereIsNoEditionToUpgrade
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereIsNoEditionToUpgrade", resourceCulture), "");
            }
        }
        
        public static string ThereIsNoEmployeeSelected
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereIsNoEmployeeSelected", resourceCulture), "");
            }
        }
        
        public static string ThereIsNoLoggedInUser
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereIsNoLoggedInUser", resourceCulture), "");
            }
        }
        
        public static string ThereIsNoNotification
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereIsNoNotification", resourceCulture), "");
            }
        }
        
        public static string ThereIsNoSelectedService
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereIsNoSelectedService", resourceCulture), "");
            }
        }
        
        public static string ThereIsNoStripeSessionIdOnPayment
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereIsNoStripeSessionIdOnPayment", resourceCulture), "");
            }
        }
        
        public static string ThereIsNoSuchImageFileWithGivenToken
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereIsNoSuchImageFileWithGivenToken", resourceCulture), "");
            }
        }
        
        public static string ThereIsNotAnyLocations
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereIsNotAnyLocations", resourceCulture), "");
            }
        }
        
        public static string ThereIsNoTaskWithTheInsertedCode
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereIsNoTaskWithTheInsertedCode", resourceCulture), "");
            }
        }
        
        public static string ThereIsNoTenantDefinedWithName_0_
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereIsNoTenantDefinedWithName_0_", resourceCulture), "");
            }
        }
        
        public static string ThereIsNoViewConfigurationForX
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereIsNoViewConfigurationForX", resourceCulture), "");
            }
        }
        
        public static string TheResponsible
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheResponsible", resourceCulture), "");
            }
        }
        
        public static string ThereWasAnErrorChangingThePassword
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereWasAnErrorChangingThePassword", resourceCulture), "");
            }
        }
        
        public static string ThereWasAProblemCreatingTheWeeklySchedule
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereWasAProblemCreatingTheWeeklySchedule", resourceCulture), "");
            }
        }
        
        public static string ThereWasAProblemGeneratingTheLicenseFileNcontactDalbevia
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereWasAProblemGeneratingTheLicenseFileNcontactDalbevia", resourceCulture), "");
            }
        }
        
        public static string ThereWasAProblemLoadingDataFromTheWeeklySchedule
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereWasAProblemLoadingDataFromTheWeeklySchedule", resourceCulture), "");
            }
        }
        
        public static string ThereWasAProblemLoadingTheDataOnTheWeeklyScheduleTryAgainLater
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereWasAProblemLoadingTheDataOnTheWeeklyScheduleTryAgainLater", resourceCulture), "");
            }
        }
        
        public static string ThereWasAProblemReadingTheConfigurationFileAccessTrackYouMayNotHaveAccessPermissionsContactYourSystemAdministrator
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereWasAProblemReadingTheConfigurationFileAccessTrackYouMayNotHaveAccessPermissionsContactYourSystemAdministrator", resourceCulture), "");
            }
        }
        
        public static string ThereWereProblemsOnLocatingTheContentToPrint
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereWereProblemsOnLocatingTheContentToPrint", resourceCulture), "");
            }
        }
        
        public static string ThereWhereAddedF
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereWhereAddedF", resourceCulture), "");
            }
        }
        
        public static string ThereWhereAddedM
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereWhereAddedM", resourceCulture), "");
            }
        }
        
        public static string ThereWhereDeleted
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("ThereWhereDeleted", resourceCulture), "");
            }
        }
        
        public static string TheSelectedFileIsInvalidPleaseSelectAnother
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheSelectedFileIsInvalidPleaseSelectAnother", resourceCulture), "");
            }
        }
        
        public static string TheSelectedTerminalDoesntContainAnyInformationAboutMovements
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheSelectedTerminalDoesntContainAnyInformationAboutMovements", resourceCulture), "");
            }
        }
        
        public static string TheServerTookTooLongToRespond
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheServerTookTooLongToRespond", resourceCulture), "");
            }
        }
        
        public static string TheServerTookTooLongToRespondNtryLater
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheServerTookTooLongToRespondNtryLater", resourceCulture), "");
            }
        }
        
        public static string TheShiftIsAlreadyAssigned
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheShiftIsAlreadyAssigned", resourceCulture), "");
            }
        }
        
        public static string TheSocialSecurityNumberAlreadyExists
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheSocialSecurityNumberAlreadyExists", resourceCulture), "");
            }
        }
        
        public static string TheSoftwareWillRestartForItComesIntoUse
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheSoftwareWillRestartForItComesIntoUse", resourceCulture), "");
            }
        }
        
        public static string TheSpecifiedFileDoesNotExist
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheSpecifiedFileDoesNotExist", resourceCulture), "");
            }
        }
        
        public static string TheStartDateIsGreaterThanTheEndDate
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheStartDateIsGreaterThanTheEndDate", resourceCulture), "");
            }
        }
        
        public static string TheStartDateMayNotExceedTheEndDate
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheStartDateMayNotExceedTheEndDate", resourceCulture), "");
            }
        }
        
        public static string TheStartModeSelectedItIsntPermitted
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheStartModeSelectedItIsntPermitted", resourceCulture), "");
            }
        }
        
        public static string TheTableHasNoData
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheTableHasNoData", resourceCulture), "");
            }
        }
        
        public static string TheTaskDoesNotHaveTheMinimumNumberOfEmployeesRequired
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheTaskDoesNotHaveTheMinimumNumberOfEmployeesRequired", resourceCulture), "");
            }
        }
        
        public static string TheTaskHasExceededTheMaximumEmployeeLimit
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheTaskHasExceededTheMaximumEmployeeLimit", resourceCulture), "");
            }
        }
        
        public static string TheTaxNumberAlreadyExists
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheTaxNumberAlreadyExists", resourceCulture), "");
            }
        }
        
        public static string TheTicketNumberAlreadyExists
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheTicketNumberAlreadyExists", resourceCulture), "");
            }
        }
        
        public static string TheTimeToStartAndEndOfTheBreakHaveToBeDifferent
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheTimeToStartAndEndOfTheBreakHaveToBeDifferent", resourceCulture), "");
            }
        }
        
        public static string TheTypeOfStopCantBeEliminatedBecauseItIsBeingUsed
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheTypeOfStopCantBeEliminatedBecauseItIsBeingUsed", resourceCulture), "");
            }
        }
        
        public static string TheUser0WasSynchronizedWithTheTerminal1
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheUser0WasSynchronizedWithTheTerminal1", resourceCulture), "");
            }
        }
        
        public static string TheUserHasNotSetEmail
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheUserHasNotSetEmail", resourceCulture), "");
            }
        }
        
        public static string TheUserNumberAlreadyExists
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheUserNumberAlreadyExists", resourceCulture), "");
            }
        }
        
        public static string TheUsersFromTheCostCenter
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheUsersFromTheCostCenter", resourceCulture), "");
            }
        }
        
        public static string TheVacationsHaveBeenUpdatedSuccessfully
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheVacationsHaveBeenUpdatedSuccessfully", resourceCulture), "");
            }
        }
        
        public static string TheVacationsOfTheEmployeeWithTheNumber
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheVacationsOfTheEmployeeWithTheNumber", resourceCulture), "");
            }
        }
        
        public static string TheVacationWereSuccessfullyEliminated
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheVacationWereSuccessfullyEliminated", resourceCulture), "");
            }
        }
        
        public static string TheVersionOnlySupports
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheVersionOnlySupports", resourceCulture), "");
            }
        }
        
        public static string TheVisitorDoesNotHaveAReservationOfAPlaceInTheSpaceToMakeARoomReservation
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheVisitorDoesNotHaveAReservationOfAPlaceInTheSpaceToMakeARoomReservation", resourceCulture), "");
            }
        }
        
        public static string TheVisitorDoesNotHaveATimeReserveOfAPlaceInSpaceToBookTheRoom
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheVisitorDoesNotHaveATimeReserveOfAPlaceInSpaceToBookTheRoom", resourceCulture), "");
            }
        }
        
        public static string TheVisitorNumberIsAlreadyAssignedEnterADifferent
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheVisitorNumberIsAlreadyAssignedEnterADifferent", resourceCulture), "");
            }
        }
        
        public static string TheWeeklyScheduleThatYouSelectedHasNoSetDailyBlockOnAnyDayDoYouWantContinueAnyway
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheWeeklyScheduleThatYouSelectedHasNoSetDailyBlockOnAnyDayDoYouWantContinueAnyway", resourceCulture), "");
            }
        }
        
        public static string TheXmlFileContainsNoInformationAboutWorkPlans
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheXmlFileContainsNoInformationAboutWorkPlans", resourceCulture), "");
            }
        }
        
        public static string TheyContinueToBeReplaceUpdateDoYouWanContinue
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return global::System.String.Concat(Resx.ResourceManager.GetString("TheyContinueToBeReplaceUpdateDoYouWanContinue", resourceCulture), "");
            }
        }
    }
}
