/*
 * Copies extra-hour type data between one shared TypeExtraHourDto shape and two specialised
 * shapes, one tied to an employee and one tied to a country. The "ida" overloads flatten either
 * specialised DTO into TypeExtraHourDto. The "volta" methods rebuild a specialised DTO and add the
 * owner id the caller passes in. Each list method runs its single-item mapper over every element,
 * so the field rules of the single mappers hold for lists too. The methods build new objects and
 * leave their sources unmodified.
 */
using System.Collections.Generic;
using System.Linq;
using time.track.logic.Dtos;

namespace time.track.utils.Dtos.Helpers
{
    /// <summary>
    /// Every member is static, so the mapper is used without creating an instance.
    /// </summary>
    public class DtoMapper
    {
        // Converter EmployeeTypeExtraHourDto para TypeExtraHourDto (ida)
        public static TypeExtraHourDto ToTypeExtraHourDto(EmployeeTypeExtraHourDto source)
        {
            // Copies only the fields both shapes share. The source's IdEmployees and IsNew are
            // dropped, and IdTypeExtraHoursByCountry on the result stays at its default.
            return new TypeExtraHourDto
            {
                IdTypeExtraHours = source.IdTypeExtraHours,
                Code = source.Code,
                Description = source.Description,
                Factor = source.Factor,
                NumberHours = source.NumberHours,
                CreatedAt = source.CreatedAt,
                UpdatedAt = source.UpdatedAt,
                DeletedAt = source.DeletedAt
            };
        }

        // Converter lista de EmployeeTypeExtraHourDto para TypeExtraHourDto (ida)
        public static List<TypeExtraHourDto> ToTypeExtraHourDtoList(List<EmployeeTypeExtraHourDto> sourceList)
        {
            // The method group binds to the EmployeeTypeExtraHourDto overload because of the
            // list's element type. An empty list gives an empty list, and a null list makes Select
            // throw ArgumentNullException.
            return sourceList.Select(ToTypeExtraHourDto).ToList();
        }

        // Converter TypeExtraHourByCountryDto para TypeExtraHourDto (ida)
        public static TypeExtraHourDto ToTypeExtraHourDto(TypeExtraHourByCountryDto source)
        {
            // Unlike the employee overload, this one keeps IdTypeExtraHoursByCountry, so the
            // result can later be mapped back with ToTypeExtraHourByCountryDto.
            return new TypeExtraHourDto
            {
                IdTypeExtraHours = source.IdTypeExtraHours,
                Code = source.Code,
                Description = source.Description,
                Factor = source.Factor,
                NumberHours = source.NumberHours,
                CreatedAt = source.CreatedAt,
                UpdatedAt = source.UpdatedAt,
                DeletedAt = source.DeletedAt,
                IdTypeExtraHoursByCountry = source.IdTypeExtraHoursByCountry
            };
        }

        // Converter lista de TypeExtraHourByCountryDto para TypeExtraHourDto (ida)
        public static List<TypeExtraHourDto> ToTypeExtraHourDtoList(List<TypeExtraHourByCountryDto> sourceList)
        {
            return sourceList.Select(ToTypeExtraHourDto).ToList();
        }

        // Converter TypeExtraHourDto para EmployeeTypeExtraHourDto (volta)
        public static EmployeeTypeExtraHourDto ToEmployeeTypeExtraHourDto(TypeExtraHourDto source, System.Guid idEmployees)
        {
            // IsNew is always set to true, so every DTO built here is flagged as new, whatever the
            // source's origin.
            return new EmployeeTypeExtraHourDto
            {
                IdTypeExtraHours = source.IdTypeExtraHours,
                IdEmployees = idEmployees,
                Code = source.Code,
                Description = source.Description,
                Factor = source.Factor,
                NumberHours = source.NumberHours,
                CreatedAt = source.CreatedAt,
                UpdatedAt = source.UpdatedAt,
                DeletedAt = source.DeletedAt,
                IsNew = true
            };
        }

        // Converter lista de TypeExtraHourDto para EmployeeTypeExtraHourDto (volta)
        public static List<EmployeeTypeExtraHourDto> ToEmployeeTypeExtraHourDtoList(List<TypeExtraHourDto> sourceList, System.Guid idEmployees)
        {
            // The same idEmployees is stamped on every element of the result.
            return sourceList.Select(item => ToEmployeeTypeExtraHourDto(item, idEmployees)).ToList();
        }

        // Converter TypeExtraHourDto para TypeExtraHourByCountryDto (volta)
        public static TypeExtraHourByCountryDto ToTypeExtraHourByCountryDto(TypeExtraHourDto source, System.Guid idCountry)
        {
            // IdTypeExtraHoursByCountry is read through .Value, so the source must carry that id.
            // DTOs built by the country overload above carry it; those from the employee overload
            // leave it at its default.
            return new TypeExtraHourByCountryDto
            {
                IdTypeExtraHours = source.IdTypeExtraHours,
                Code = source.Code,
                Description = source.Description,
                Factor = source.Factor,
                NumberHours = source.NumberHours,
                CreatedAt = source.CreatedAt,
                UpdatedAt = source.UpdatedAt,
                DeletedAt = source.DeletedAt,
                IdTypeExtraHoursByCountry = source.IdTypeExtraHoursByCountry.Value,
                IdCountry = idCountry
            };
        }

        // Converter lista de TypeExtraHourDto para TypeExtraHourByCountryDto (volta)
        public static List<TypeExtraHourByCountryDto> ToTypeExtraHourByCountryDtoList(List<TypeExtraHourDto> sourceList, System.Guid idCountry)
        {
            // The same idCountry is stamped on every element, and each element must meet the
            // by-country id rule of the single-item mapper.
            return sourceList.Select(item => ToTypeExtraHourByCountryDto(item, idCountry)).ToList();
        }
    }
}
