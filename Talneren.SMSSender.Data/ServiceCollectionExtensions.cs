namespace Talneren.SMSSender.Data;

using System;
using Context;
using Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

/// <summary>
/// Класс расширения для интеграции Talneren.SMSSender.Data в DI контейнер системы
/// </summary>
public static class ServiceCollectionExtensions {
	/// <summary>
	/// Each call wraps the same service collection in a new DataBuilder, so calling it twice yields
	/// two builders over one collection.
	/// </summary>
	public static IDataBuilder AddDataBuilder(this IServiceCollection services) {
		return new DataBuilder(services);
	}

	/// <summary>
	/// Метод расширения для добавления сервисов функциональности DataService.
	/// Настраивает базу данных используемую DataService для хранения настроек, логов и т.п.
	/// </summary>
	/// <param name="options">Опциональная конфигурация базы данных Entity Framework Core.</param>
	public static IDataBuilder AddData(this IServiceCollection services, Action<DbContextOptionsBuilder> options = null) {
		// Options may be null; the context then gets no provider configured here and must be
		// configured elsewhere before use.
		var builder = services.AddDataBuilder();
		builder
			.Services
			.AddDbContext<ApplicationContext>(options);

		return builder;
	}
}
